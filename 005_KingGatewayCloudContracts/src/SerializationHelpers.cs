/*
 * Extension helpers that read typed objects out of a JObject reply and check the reply's
 * result-set metadata. The __HEAD.types array is compared with the expected names, and the two
 * counts in __TAIL are compared with each other. Each check returns null when it passes, or a
 * description when it fails.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using CloudContracts.King5Commands;
using King.Gateway.CloudContracts;
using King.Gateway.CloudContracts.BocasCommands;
using King.Gateway.CloudContracts.Exceptions;
using King.Gateway.CloudContracts.King5Commands;
using King.Gateway.CloudContracts.Models;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace King.Gateway.CloudContracts
{
	public static class SerializationHelpers
	{
		/// <summary>
		/// The property name defaults to the name of T. A missing property returns default(T), and
		/// so does one without values, such as an empty array.
		/// </summary>
		public static T DeserializeSingle<T>(this JObject jObject, string name = null)
		{
			if (name == null)
			{
				name = typeof(T).Name;
			}
			var jToken = jObject[name];

			if (jToken == null)
			{
				return default(T);
			}
			if (jToken.HasValues == false)
			{
				return default(T);
			}

			// The token must be an array. It is converted to List<T> and only its first element is
			// returned, so [{...},{...}] yields the first object.
			return jToken.ToObject<List<T>>().First();
		}

		public static List<T> DeserializeList<T>(this JObject jObject, string name = null)
		{
			if (name == null)
			{
				name = typeof(T).Name;
			}

			var intermediate = jObject[name];

			if (intermediate != null)
			{
				return intermediate.ToObject<List<T>>();
			}

			// A missing property gives null, not an empty list, so callers must check for null.
			return null;
		}

		/// <summary>
		/// Checks names.
		/// </summary>
		/// <param name="expectednames">Must be ordered the same way as the query</param>
		/// <param name="jObject"></param>
		/// <returns>null if equal, otherwise a description</returns>
		public static string CheckResultNameSets(string[] expectednames, JObject jObject)
		{
			// Both __HEAD and its types array must be present; each item is cast to string.
			var foundtypes = jObject["__HEAD"]["types"].Select(c => (string)c).ToList();

			var correct = foundtypes.Count == expectednames.Length;
			var counter = 0;
			foreach (var type in foundtypes)
			{
				// The counter guard prevents indexing past expectednames when more types are found
				// than expected. The comparison is case-sensitive. For example, expected [A,B] and
				// found [A,C] fails at position 1.
				if (counter >= expectednames.Length || !type.Equals(expectednames[counter], StringComparison.InvariantCulture))
				{
					correct = false;
				}

				counter++;
			}

			if (!correct)
			{
				var expected = string.Join(",", expectednames);
				var found = string.Join(",", foundtypes);

				return $"Resultset name set doesn't match. Expected [{expected}] Found [{found}]";
			}

			return null;
		}

		/// <summary>
		/// Returns null when __TAIL.numofsets equals numofsetnames. For example, 3 names with 2
		/// sets gives "expected 3, found 2".
		/// </summary>
		public static string CheckNumOfResultSets(JObject jObject)
		{
			var jTail = jObject["__TAIL"];
			var jExpectedNumberOfSetNames = jTail["numofsetnames"];
			var jExpectedNumberOfSets = jTail["numofsets"];

			int expectedNumberOfSetNames = jExpectedNumberOfSetNames.ToObject<int>();
			int expectedNumberOfSets = jExpectedNumberOfSets.ToObject<int>();

			if (expectedNumberOfSets != expectedNumberOfSetNames)
			{
				return $"Unexpected number of resultsets, expected {expectedNumberOfSetNames}, found {expectedNumberOfSets}";
			}

			return null;
		}
	}
}
