namespace Newtonsoft.Json.Converters
{
	/// <summary>
	/// Specifies how dates are formatted when writing JSON text.
	/// </summary>
	public enum JsonDateTimeSerializationMode
	{
		/// <summary>
		/// Dates are written in the ISO 8601 format, e.g. "2012-03-21T05:40Z".
		/// </summary>
		Local,

		/// <summary>
		/// Dates are written in the ISO 8601 format with the <see cref="DateTimeKind"/> value <see cref="DateTimeKind.Utc"/> being written as "Z", e.g. "2012-03-21T05:40Z".
		/// </summary>
		Utc,

		/// <summary>
		/// Dates are written in the ISO 8601 format with the <see cref="DateTimeKind"/> value <see cref="DateTimeKind.Utc"/> being written as "Z", e.g. "2012-03-21T05:40Z".
		/// </summary>
		Unspecified,

		/// <summary>
		/// Dates are written in the ISO 8601 format with the <see cref="DateTimeKind"/> value and offset written, e.g. "2012-03-21T05:40-07:00".
		/// </summary>
		RoundtripKind
	}
}
