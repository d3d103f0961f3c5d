using System;
using System.Linq;

namespace ElnoTra.KDC.SDK
{
	/// <summary>
	/// Class to Request partial data from KDC, implementes IKDCPartialDataOptions
	/// Instead of using this class directly, use [IKDCPartialDataOptions] reference of that.
	/// Ex: IKDCPartialDataOptions options = new KDCPartialDataOptions();
	/// <see cref="IKDCPartialDataOptions"/>
	/// </summary>
	public class KDCPartialDataOptions : IKDCPartialDataOptions
	{
		/// <summary>
		/// Get/Set Starting position
		/// </summary>
		public int StartingPosition
		{
			// Not range-checked here; negative values are passed through unchanged.
			get;
			set;
		}

		/// <summary>
		/// Get/Set the length
		/// </summary>
		public int Length
		{
			get;
			set;
		}

		/// <summary>
		/// Get/Set the Action
		/// </summary>
		public PartialDataAction DataAction
		{
			// Selects what is done with the selected range of records on the device.
			get;
			set;
		}
	}
}
