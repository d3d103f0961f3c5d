namespace ElnoTra.KDC.SDK
{
	/// <summary>
	/// Class to specify the Sync Options
	/// </summary>
	public class KDCSyncOptions
	{
        /// <summary>
        /// Sets the Field delimiter.
        /// </summary>
		public DataDelimiter dataDelimiter = DataDelimiter.SEMICOLON;

        /// <summary>
        /// Sets the record delimiter.
        /// </summary>
        public RecordDelimiter recordDelimiter = RecordDelimiter.CRnLF;

        /// <summary>
        /// Attach timestamp in records
        /// </summary>
        public bool attachTimestamp = false;

        /// <summary>
        /// Attach type in record
        /// </summary>
		public bool attachType = false;

        /// <summary>
        /// Attach serial number to each record
        /// </summary>
        public bool attachSerialNumber = false;

        /// <summary>
        /// Attach GPS AbsLocation to each record
        /// </summary>
        public bool attachLocation = true;
	}
}
