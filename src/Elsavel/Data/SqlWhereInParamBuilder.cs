/*
 * Builds parameterized SQL IN lists. BuildWhereInClause puts placeholders @prefix0, @prefix1, …
 * into the {0} slot of a clause, and AddParamsToCommand adds matching parameters holding each
 * value's string form. Both calls must use the same prefix and the same sequence of values.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Data.SqlClient;

namespace Elsavel.Data {
	public static class SqlWhereInParamBuilder {
		public static string BuildWhereInClause<T>(string partialClause, string paramPrefix, IEnumerable<T> parameters) {
			// Example: prefix "id" with three items gives "@id0,@id1,@id2", which is formatted
			// into the trimmed clause.
			String[] paramArray = parameters.Select((paramText, paramNumber) => "@" + paramPrefix + paramNumber).ToArray();
			String inClause = string.Join(",", paramArray);
			return string.Format(partialClause.Trim(), inClause);
		}

		public static void AddParamsToCommand<T>(this SqlCommand cmd, string paramPrefix, IEnumerable<T> parameters) {
			String[] paramValues = parameters.Select(paramText => paramText.ToString()).ToArray();
			String[] paramNames = paramValues.Select((paramText, paramNumber) => "@" + paramPrefix + paramNumber).ToArray();

			for (int i = 0; i < paramNames.Length; i++) {
				cmd.Parameters.AddWithValue(paramNames[i], paramValues[i]);
			}
		}
	}
}
