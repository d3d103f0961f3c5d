/*
 * Keeps a deduplicated list of RFID tag reads for display, merging repeat sightings of the same
 * EPC and PC into one entry whose read count grows, and accumulates elapsed inventory time so a
 * read rate can be derived. Every InventoryTag member takes the same static lock, so additions
 * from one thread and queries from another are serialized, and every member swallows exceptions
 * and returns its default instead. KTTag is the row type held in the observable list; callers add
 * timed slices with AddToTotalTime and call ClearTag to start a fresh run.
 */
using System;
using System.Security.Cryptography;
using System.Collections.ObjectModel;


namespace KDCUHF
{
    public class InventoryTag
    {
        /// <summary>
        /// Static, so one lock is shared by every InventoryTag instance, not only this one.
        /// </summary>
        private static Object _accessLock = new Object();
        /// <summary>
        /// Last assigned tag number; AddTag increments it before use, so the first new tag gets 1.
        /// </summary>
        private int ID;
        /// <summary>
        /// Sum of milliseconds passed to AddToTotalTime; it is the divisor in GetSpeed.
        /// </summary>
        private int TotalTime;

        public ObservableCollection<KTTag> tagList { get; set; }

        public InventoryTag()
        {
            tagList = new ObservableCollection<KTTag>();
        }

        /// <summary>
        /// Adds Unique Tag to ListView.
        /// ID and Count are Calculated Automatically.
        /// </summary>
        /// <param name="epc">Detected EPC.</param>
        /// <param name="pc">Detected PC.</param>

        public void AddTag(string epc, string pc, string rssi)
        {
            // Example: reads of A, B, then A again give A ID 1 and B ID 2, and leave A with Count
            // 2 and one row each; null or empty EPCs are ignored entirely.
            try
            {
                lock (_accessLock)
                {
                    if (!String.IsNullOrEmpty(epc))
                    {
                        bool repeat = false;
                        int i = 0;
                        if (tagList == null)
                        {
                            tagList = new ObservableCollection<KTTag>();
                        }
                        if (tagList.Count > 0)
                        {
                            // Linear search; an entry matches only when both EPC and PC are equal,
                            // so the same EPC with a different PC becomes a separate row.
                            for (i = 0; i < tagList.Count; i++)
                            {
                                if (tagList[i].EPC.Equals(epc)
                                        && tagList[i].PC.Equals(pc))
                                {
                                    repeat = true;
                                    break;
                                }
                            }
                        }
                        // After the break, i still indexes the matching entry, which the else
                        // branch relies on to update the right row.
                        if (!repeat)
                        {
                            ID++;
                            tagList.Add(new KTTag(epc, pc, ID, rssi));
                        }
                        else
                        {
                            // Repeat read: bump the count and keep only the most recent RSSI,
                            // discarding the earlier value.
                            tagList[i].Count = tagList[i].Count + 1;
                            tagList[i].RSSI = rssi;
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Clears the ListView.
        /// </summary>
        public void ClearTag()
        {
            try
            {
                lock (_accessLock)
                {
                    // Resetting ID restarts numbering at 1 for the next run, and zeroing TotalTime
                    // restarts the speed calculation.
                    ID = 0;
                    TotalTime = 0;
                    if (tagList != null)
                    {
                        tagList.Clear();
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Gets Total Unique Tags in ListView.
        /// </summary>
        /// <returns>Number Of Unique Tags.</returns>
        public int GetUniqueTagCount()
        {
            int uniqueTagCount = 0;
            try
            {
                lock (_accessLock)
                {
                    if (tagList != null)
                    {
                        uniqueTagCount = tagList.Count;
                    }
                }
            }
            catch
            {
            }
            return uniqueTagCount;
        }

        /// <summary>
        /// Gets tags read per second, repeats included.
        /// </summary>
        /// <returns>Tags Per Second.</returns>
        public double GetSpeed()
        {
            double speed = 0;
            try
            {
                lock (_accessLock)
                {
                    if (tagList != null)
                    {
                        // GetTotalTagCount takes the same lock again, which is allowed because
                        // Monitor locks are reentrant on one thread. Example: 3 reads over 1500 ms
                        // gives 1000 * 3 / 1500 = 2 per second. With TotalTime zero the double
                        // division yields NaN or infinity rather than throwing.
                        speed = (1000 * (double)GetTotalTagCount()) / ((double)TotalTime);
                    }
                }
            }
            catch
            {
            }
            return speed;
        }

        /// <summary>
        /// Gets Total Tag Count.
        /// </summary>
        /// <returns>Tag Count.</returns>
        public int GetTotalTagCount()
        {
            int tagCount = 0;
            try
            {
                lock (_accessLock)
                {
                    if (tagList != null)
                    {
                        for (int i = 0; i < tagList.Count; i++)
                        {
                            // Sums every read including repeats, so this exceeds GetUniqueTagCount
                            // whenever any tag was seen more than once.
                            tagCount = tagCount + tagList[i].Count;
                        }
                    }
                }
            }
            catch
            {
            }
            return tagCount;
        }

        /// <summary>
        /// Gets the total timer time.
        /// </summary>
        /// <returns>Timer in MilliSeconds.</returns>
        public int GetTotalTime()
        {
            int totalTime = 0;
            try
            {
                lock (_accessLock)
                {
                    totalTime = TotalTime;
                }
            }
            catch
            {
            }
            return totalTime;
        }

        /// <summary>
        /// Adds the elapsed time to the total timer time.
        /// </summary>
        /// <param name="timeElapsed">Time Elapsed in MilliSeconds.</param>
        public void AddToTotalTime(int timeElapsed)
        {
            try
            {
                lock (_accessLock)
                {
                    // Time accumulates across calls until ClearTag resets it to zero.
                    TotalTime = TotalTime + timeElapsed;
                }
            }
            catch
            {
            }
        }
    }

    /// <summary>
    /// One row per distinct EPC and PC pair; every constructor starts Count at 1 because creating
    /// the row records its first read.
    /// </summary>
    public class KTTag
    {
        public String EPC { get; set; }
        public String PC { get; set; }
        public Int32 Count { get; set; }
        public Int32 ID { get; set; }
        public String RSSI { get; set; }
        public String Frequency { get; set; }

        public KTTag(String epc, String pc, Int32 id)
        {
            EPC = epc;
            PC = pc;
            Count = 1;
            ID = id;
            RSSI = string.Empty;
            Frequency = string.Empty;
        }

        public KTTag(String epc, String pc, Int32 id, String rssi)
        {
            EPC = epc;
            PC = pc;
            Count = 1;
            ID = id;
            RSSI = rssi;
            Frequency = string.Empty;
        }
        /// <summary>
        /// Only this overload sets Frequency; the other two leave it empty.
        /// </summary>
        public KTTag(String epc, String pc, Int32 id, String rssi, String freq)
        {
            EPC = epc;
            PC = pc;
            Count = 1;
            ID = id;
            RSSI = rssi;
            Frequency = freq;
        }
    }

}
