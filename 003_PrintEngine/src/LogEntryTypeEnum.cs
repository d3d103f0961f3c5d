/*
 * Categories for log entries; 999 marks entries without a category.
 */
namespace PrintEngine.Model;

public enum LogEntryTypeEnum
{
    system = 1,
    payment =2,
    print =3,
    signalR = 4,
    digitalDocument =5,
    printParameter = 6,
    unspecific = 999
}
