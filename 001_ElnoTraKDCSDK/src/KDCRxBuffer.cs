/*
 * A static, lock-guarded first-in-first-out queue of received packets, stored under consecutive
 * integer keys. AddBuffer stores each array under the next add key. GetBuffer takes the key just
 * after the last one read, returns a copy, and zeroes and removes the stored entry. ClearBuffer
 * resets both keys to -1 and empties the dictionary. Each method swallows any exception it meets.
 */
using System;
using System.Collections.Generic;
using System.Management;
using System.Runtime.CompilerServices;
using System.Runtime.Remoting;
using System.Threading;

namespace ElnoTra.KDC.SDK
{
    static class KDCRxBuffer
    {
        #region 변수 및 프로퍼티

        /// <summary>
        /// BUFFER(PACKET) 추가 KEY
        /// </summary>
        static int RxBufAddKey = -1;

        /// <summary>
        /// BUFFER(PACKET) 읽기 KEY
        /// </summary>
        static int RxBufReadKey = -1;

        /// <summary>
        /// 수신 BUFFER(PACKET) 목록
        /// </summary>
        static Dictionary<int, byte[]> RxBufList = null;

        /// <summary>
        /// PACKET 접근 Lock 개체
        /// </summary>
        static readonly object RxBufAccessLock = null;

        /// <summary>
        /// BUFFER(PACKET) 읽기 진행 여부 설정
        /// </summary>
        public static bool RxBufReadProgress = false;

        #endregion

        #region 생성자

        static KDCRxBuffer()
        {
            RxBufAddKey = -1;
            RxBufReadKey = -1;
            RxBufList = new Dictionary<int, byte[]>();
            RxBufAccessLock = new object();
        }

        #endregion

        #region METHOD

        /// <summary>
        /// 수신버퍼에 Packet을 추가한다.
        /// </summary>        
        public static void AddBuffer(byte[] buffer)
        {
            try
            {
                lock (RxBufAccessLock)
                {
                    // Incrementing before Add gives the first packet key 0 after a reset. The
                    // reader walks keys in the same order, so packets come out in arrival order.
                    RxBufAddKey++;
                    RxBufList.Add(RxBufAddKey, buffer);
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// 수신버퍼에 Packet을 차례대로 읽는다.
        /// </summary>        
        public static byte[] GetBuffer()
        {
            byte[] bufRx = null;
            try
            {
                lock (RxBufAccessLock)
                {
                    int num = RxBufReadKey + 1;
                    if (RxBufList.ContainsKey(num))
                    {
                        // The read key advances even when the entry is null or empty. Such an
                        // entry stays in the dictionary, this call returns null, and the next call
                        // moves on to the following key.
                        RxBufReadKey++;
                        if (RxBufList[num] != null && RxBufList[num].Length > 0)
                        {
                            bufRx = new byte[RxBufList[num].Length];

                            for (int i = 0; i < RxBufList[num].Length; i++)
                            {
                                bufRx[i] = RxBufList[num][i];
                                // The stored array is zeroed while it is copied. For example, an
                                // added [5,7] comes back as a new [5,7], and the array the caller
                                // passed in becomes [0,0].
                                RxBufList[num][i] = 0;
                            }

                            RxBufList.Remove(num);
                        }
                    }
                }
            }
            catch (Exception) { }

            // Null means there was no entry at the next key, the entry was null or empty, or an
            // exception was swallowed.
            return bufRx;
        }

        /// <summary>
        /// Packet 전체를 삭제한다.
        /// </summary>        
        public static void ClearBuffer()
        {
            try
            {
                lock (RxBufAccessLock)
                {
                    // Resetting both keys together lines the reader and writer up on key 0 again.
                    RxBufAddKey = -1;
                    RxBufReadKey = -1;
                    RxBufList.Clear();
                }
            }
            catch (Exception) { }
        }

        #endregion
    }
}
