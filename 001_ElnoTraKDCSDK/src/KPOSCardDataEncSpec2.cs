/*
 * Repacks a raw card-data buffer into a fixed 127-byte record. The first four input bytes become a
 * UTF-8 string held apart, and the next 92 bytes are copied in behind the fixed four-byte SECU and
 * K500 markers. Callers run ParseData first, then read GetVANCode and GetCardData. ClearData hands
 * the card bytes to KPOSUtility.ClearBuffer and nulls both fields.
 */
using System;
using System.Text;

namespace ElnoTra.KDC.SDK
{
    public class KPOSCardDataEncSpec2
    {
        readonly byte[] SECU = new Byte[] { (Byte)0x53, (Byte)0x45, (Byte)0x43, (Byte)0x55 };
        readonly byte[] K500 = new Byte[] { (Byte)0x4b, (Byte)0x35, (Byte)0x30, (Byte)0x30 };

        private String _vanCode = null;
        private Byte[] _cardData = null;

        public KPOSCardDataEncSpec2() { }

        public String GetVANCode()
        {
            return _vanCode;
        }

        public Byte[] GetCardData()
        {
            return _cardData;
        }

        public void ClearData()
        {
            _vanCode = null;

            KPOSUtility.ClearBuffer(ref _cardData);

            _cardData = null;
        }

        public bool ParseData(Byte[] buffer)
        {
            bool ret = false;

            try
            {
                // A buffer shorter than 96 bytes makes Buffer.BlockCopy throw. The catch swallows
                // the exception and the method returns false, but _cardData has already been
                // allocated by then.
                if (buffer == null) return false;
                
                int srcPos = 0;
                int destPos = 0;
                Byte[] temp = null;

                // The record is prefilled with spaces (0x20) because only 4+4+4+2+2+20+64 = 100 of
                // its 127 bytes are written. The last 27 bytes stay as padding.
                _cardData = new Byte[127];
                for(int i = 0; i < _cardData.Length; i++) _cardData[i] = 0x20;

                //DEV_SN(4)
                temp = new Byte[4];
                Buffer.BlockCopy(buffer, srcPos, temp, 0, temp.Length);
                // These four bytes go to _vanCode rather than into the record, so the record holds
                // the two markers followed by input bytes 4 through 95.
                _vanCode = Encoding.UTF8.GetString(temp);
                srcPos += temp.Length;

                //SECU(4)
                Buffer.BlockCopy(SECU, 0, _cardData, destPos, SECU.Length);
                destPos += SECU.Length;

                //K500(4)
                Buffer.BlockCopy(K500, 0, _cardData, destPos, K500.Length);
                destPos += K500.Length;

                //LEN(4)
                Buffer.BlockCopy(buffer, srcPos, _cardData, destPos, 4);
                srcPos += 4;
                destPos += 4;

                //UA(2)
                Buffer.BlockCopy(buffer, srcPos, _cardData, destPos, 2);
                srcPos += 2;
                destPos += 2;

                //CT(2)
                Buffer.BlockCopy(buffer, srcPos, _cardData, destPos, 2);
                srcPos += 2;
                destPos += 2;

                //CB(20)
                Buffer.BlockCopy(buffer, srcPos, _cardData, destPos, 20);
                srcPos += 20;
                destPos += 20;

                //CD(64)
                Buffer.BlockCopy(buffer, srcPos, _cardData, destPos, 64);
                srcPos += 64;
                destPos += 64;

                ret = true;
            }
            catch (Exception ex) { }

            return ret;
        }
    }
}
