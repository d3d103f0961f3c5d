namespace KDCUHF
{
}
