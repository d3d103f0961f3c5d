/*
 * Holds a slot number, a VAN code string and KCV bytes. The constructor copies the bytes into a
 * new array, and ClearData resets all three fields.
 */
using System;

namespace ElnoTra.KDC.SDK
{
    public class KPOSKCV
    {
        public short SlotNumber = (short)(0);
        public String VANCode = null;
        public Byte[] KCVValue = null;

        public KPOSKCV() { }

        public KPOSKCV(short pSlotNumber, String pVANCode, Byte[] pKCVValue)
        {
            SlotNumber = pSlotNumber;
            VANCode = pVANCode;

            if (pKCVValue != null)
            {
                // A null or empty pKCVValue leaves KCVValue null, so an empty array is never
                // stored.
                if (pKCVValue.Length > 0)
                {
                    KCVValue = new Byte[pKCVValue.Length];
                    Buffer.BlockCopy(pKCVValue, 0, KCVValue, 0, pKCVValue.Length);
                }
            }
        }


        public void ClearData()
        {
            SlotNumber = (short)0;
            VANCode = null;
            KPOSUtility.ClearBuffer(ref KCVValue);
            KCVValue = null;
        }
    }
}
