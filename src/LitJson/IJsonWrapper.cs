/*
 * Contract for a single JSON value node of any JSON type: the Is properties and GetJsonType report
 * which, the Get and Set pairs read or write each scalar kind, and ToJson renders it to a string
 * or into a JsonWriter.
 */
using System.Collections;

namespace LitJson
{
	/// <summary>
	/// Inherits IList and also offers AsIDictionary, so one node type gives both list and
	/// dictionary views.
	/// </summary>
	public interface IJsonWrapper : IList, ICollection, IEnumerable
	{
		bool IsArray { get; }
		bool IsBoolean { get; }
		bool IsDouble { get; }
		bool IsInt { get; }
		bool IsLong { get; }
		bool IsObject { get; }
		bool IsString { get; }
		bool IsIDictionary { get; }
		IDictionary AsIDictionary { get; }

		bool GetBoolean ();
		double GetDouble ();
		int GetInt ();
		JsonType GetJsonType ();
		long GetLong ();
		string GetString ();

		void SetBoolean (bool val);
		void SetDouble (double val);
		void SetInt (int val);
		void SetJsonType (JsonType type);
		void SetLong (long val);
		void SetString (string val);

		string ToJson ();
		void ToJson (JsonWriter writer);
	}
}
