namespace Talmevel.Data.Core.Models
{
	using System.Runtime.Serialization;
	using Talmevel.Common;

	/// <summary>
	/// Row of the LogParsableInvocationType table, mapping a log type and an invocation type to a
	/// parse flag.
	/// </summary>
	[DataContract]
	public class LogParsableInvocationType
	{

		public LogParsableInvocationType(){}

		[DataContract]
		public class LogParsableInvocationTypeExtendedProperties
		{

			public LogParsableInvocationTypeExtendedProperties(){}

		}

		public LogParsableInvocationTypeExtendedProperties ExtendedProperties
		{
			get
			{
				return this.extendedProperties;
			}
			set
			{
				this.extendedProperties = value;
			}
		}

		/// <summary>
		/// This is null after deserialization if the payload omits it.
		/// </summary>
		[DataMember]
		private LogParsableInvocationTypeExtendedProperties extendedProperties = new LogParsableInvocationTypeExtendedProperties();

		[DataMember]
		private int _LogType;

		/// <summary>
		/// The LogType of the row.
		/// </summary>
		/// <remarks>
		/// Directly corresponds to the LogParsableInvocationType database table.
		/// </remarks>
		public int LogType
		{
			get
			{
				return this._LogType;
			}
			set
			{
				this._LogType = value;
			}
		}

		/// <summary>
		/// Held as a raw int here, unlike the enum-typed InvocationType elsewhere. Any int value is
		/// accepted.
		/// </summary>
		[DataMember]
		private int _InvocationType;

		/// <summary>
		/// The InvocationType of the row.
		/// </summary>
		/// <remarks>
		/// Directly corresponds to the LogParsableInvocationType database table.
		/// </remarks>
		public int InvocationType
		{
			get
			{
				return this._InvocationType;
			}
			set
			{
				this._InvocationType = value;
			}
		}

		/// <summary>
		/// Defaults to false, so a new instance is not parsed unless this is set.
		/// </summary>
		[DataMember]
		private bool _ShouldParse;

		/// <summary>
		/// The ShouldParse of the row.
		/// </summary>
		/// <remarks>
		/// Directly corresponds to the LogParsableInvocationType database table.
		/// </remarks>
		public bool ShouldParse
		{
			get
			{
				return this._ShouldParse;
			}
			set
			{
				this._ShouldParse = value;
			}
		}

	}
}
