using System.Collections.Generic;


namespace PrintEngine.Model
{
    /// <summary>
    /// The fields of a PrintTagLabel in the order of its file; names are matched exactly.
    /// </summary>
    public class PrintTagLabelFieldList : List<Labelfield>
    {
        public bool FieldExist(string iFieldName)
        {
            return this.Exists(item => item.FieldName == iFieldName);
        }

        public void SetValue(string iFieldName, string iFieldValue)
        {
            this.Find(item => item.FieldName == iFieldName).FieldValue = iFieldValue;
        }
    }
}
