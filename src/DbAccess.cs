/*
 * Builds SQLite query text from string fragments and runs it through Mono.Data.Sqlite, returning
 * each result row as an object array. VerifyDatabases is a step function meant to be called
 * repeatedly: each call starts or polls one WWW request that reads a database out of the Android
 * package and copies it to persistentDataPath when the stored copy is missing or differs. The
 * SearchDb overloads then open those copies, either one file or a first file with the others
 * attached, run a COUNT query to size the result and then the real query.
 */
using System;
using System.IO;
using Mono.Data.Sqlite;
using UnityEngine;
using System.Collections.Generic;


public static class DbAccess
{
	/// <summary>
	/// Its length is used by _VerifyDb to strip a prefix from the request URL.
	/// </summary>
	private const string FILE_ADDR = "file://";
	
	// Sqlite3 command keywords
	public static Dictionary<SqliteCmd, string> SqliteCmdDict = new Dictionary<SqliteCmd, string>()
	{
		{SqliteCmd.Select, "SELECT"},
		{SqliteCmd.InsertInto, "INSERT INTO"},
		{SqliteCmd.Update, "UPDATE"},
		{SqliteCmd.Delete, "DELETE"},
		{SqliteCmd.Where, "WHERE"},
		{SqliteCmd.From, "FROM"},
		{SqliteCmd.OrderBy, "ORDER BY"},
		{SqliteCmd.Asc, "ASC"},
		{SqliteCmd.Desc, "DESC"},
		{SqliteCmd.Attach, "ATTACH"},
		{SqliteCmd.Database, "DATABASE"},
		{SqliteCmd.As, "AS"}
	};
	
	// Sqlite3 operator keywords
	public static Dictionary<SqliteOp, string> SqliteOpDict = new Dictionary<SqliteOp, string>()
	{
		{SqliteOp.Equal, "="},
		{SqliteOp.Not_Equal, "!="},
		{SqliteOp.Less_Than, "<"},
		{SqliteOp.Great_than, ">"},
		{SqliteOp.Less_Equal, "<="},
		{SqliteOp.Great_Equal, ">="},
	};
	
	/*
	 * Local function, quote a value so embedded quotes cannot end it
	 */
	private static string _Quote(string value)
	{
		// Embedded double quotes are doubled and null becomes an empty quoted string, for example
		// a"b becomes "a""b".
		return "\"" + (value ?? string.Empty).Replace("\"", "\"\"") + "\"";
	}
	
	/*
	 * Local function, create attach query
	 */
	private static string _CreateAttachQuery(string dbPath, string dbName)
	{
		// Produces for example ATTACH "x.db" AS "extra"; path and alias are the only values this
		// class quotes.
		string query = string.Empty;
		query += SqliteCmdDict [SqliteCmd.Attach] + " ";
		query += _Quote(dbPath) + " ";
		query += SqliteCmdDict [SqliteCmd.As] + " ";
		query += _Quote(dbName);
		return query;
	}
	
	/*
	 * Local function, create query
	 * 
	 * @param[0]   columns
	 * @param[1]   tables
	 * @param[2+]  conditions 
	 * @param [?]  order by
	 */ 
	private static string _CreateSearchQuery(string[] columnArgs, string[] tableArgs, string[] condArgs, string[] orderArgs)
	{
		// Columns and tables must be non-null; conditions and order may be null or empty. With
		// columns {id, name}, tables {planets}, conditions {id > 3} and order {name ASC}, the
		// result is SELECT id, name FROM (planets) WHERE ((id > 3)) ORDER BY name ASC. All
		// fragments are inserted as given.
		string query = string.Empty;
		
		// Apply selection
		query += SqliteCmdDict[SqliteCmd.Select] + " ";
		for (int i = 0; i < columnArgs.Length; i++)
		{
			query += columnArgs [i];
			if (i < columnArgs.Length - 1)
			{
				query += ", ";
			}
		}
		query += " ";
		
		// Apply table
		query += SqliteCmdDict[SqliteCmd.From] + " ";
		// Several tables become a comma list inside the parentheses, for example FROM (a, b).
		query += "(";
		for (int i = 0; i < tableArgs.Length; i++)
		{
			query += tableArgs [i];
			if (i < tableArgs.Length - 1)
			{
				query += ", ";
			}
		}
		query += ") ";
		
		// Apply conditions
		if (condArgs != null &&
			condArgs.Length > 0)
		{
			query += SqliteCmdDict[SqliteCmd.Where] + " ";
			query += "(";
			for (int i = 0; i < condArgs.Length; i++)
			{
				// Each condition gets its own parentheses before the AND join, so a condition
				// containing OR keeps its meaning.
				query += "(" + condArgs [i] + ")";
				if (i < condArgs.Length - 1)
				{
					query += " AND ";
				}
			}
			query += ") ";
		}
		
		// Apply order args
		if (orderArgs != null &&
			orderArgs.Length > 0)
		{
			// Keys are joined with commas; each key already carries its direction from
			// CreateOrderArg.
			query += SqliteCmdDict[SqliteCmd.OrderBy] + " ";
			for (int i = 0; i < orderArgs.Length; i++)
			{
				query += orderArgs[i];
				if (i < orderArgs.Length - 1)
				{
					query += ", ";
				}
			}
		}

		return query;
	}
	
	/// <summary>
	/// Arguments in order are columns, tables, conditions and order keys.
	/// </summary>
	public static string CreateSearchQuery(string[] args1, string[] args2, string[] args3, string[] args4)
	{
		return _CreateSearchQuery(args1, args2, args3, args4);
	}
	
	/*
	 * Local function, create condition arg
	 */
	private static string _CreateConditionArg(string value1, string value2, string op)
	{
		// The operator is the third argument but lands in the middle, for example ("id", "3", ">")
		// gives id > 3.
		string arg = string.Empty;
		arg += value1 + " " + op +  " " + value2;

		return arg;
	}
	
	public static string CreateConditionArg(string value1, string value2, string op)
	{
		return _CreateConditionArg(value1, value2, op);
	}
	
	/*
	 * Local function, create count arg
	 */
	private static string _CreateCountArg(string query)
	{
		// Wraps the argument, for example COUNT(name); the overload without an argument gives
		// COUNT(*).
		string arg = string.Empty;
		arg += "COUNT(" + query + ")";
		return arg;
	}
	
	private static string _CreateCountArg()
	{
		return _CreateCountArg("*");
	}
	
	public static string CreateCountArg(string query)
	{
		return _CreateCountArg(query);
	}

	public static string CreateCountArg()
	{
		return _CreateCountArg();
	}
	
	/*
	 * Local function, create order arg
	 */
	private static string _CreateOrderArg(string value, string seq)
	{
		// For example ("name", "DESC") gives name DESC.
		string arg = string.Empty;
		arg += value + " " + seq;
		return arg;
	}
	
	public static string CreateOrderArg(string value, string seq)
	{
		return _CreateOrderArg(value, seq);
	}
	
    private static string _CreateCountQuery(string query)
    {
        // Wrapping the whole query as a subquery counts the rows it would return, and the search
        // methods use that count to size their result array.
        string s = string.Empty;
        s += "SELECT COUNT(*) FROM (" + query + ") mySubQuery";
        return s;
    }

    public static string CreateCountQuery(string query)
    {
        return _CreateCountQuery(query);
    }
	

	/// <summary>
	/// Handles one step per call with www and verificationIndex carried by the caller, and returns
	/// true once every path has been handled or dataPaths is empty. With two paths, calls go: start
	/// path 0, wait, copy 0 and advance to 1, start path 1, wait, copy 1 and return true. A null
	/// perDataPaths, unequal lengths or a null entry also return false, with nothing started.
	/// </summary>
	private static bool _VerifyDatabases(ref WWW www, ref int verificationIndex, string[] dataPaths, ref string[] perDataPaths)
	{
		if (www == null)
		{
			if (dataPaths.Length <= 0)
			{
				return true;
			}

			if (perDataPaths == null)
			{
				return false;
			}

			if (perDataPaths.Length != dataPaths.Length)
			{
				return false;
			}

			if (dataPaths [verificationIndex] == null)
			{
				return false;
			}
			// Starts the request and fills in the matching destination path in perDataPaths.
			www = _LoadDb(dataPaths [verificationIndex], out perDataPaths [verificationIndex]);
		}

		if (www != null)
		{
			if (www.isDone == false)
			{
				return false;
			}

			// After the copy the request is disposed and cleared, so the next call starts the next
			// path.
			_VerifyDb(www, perDataPaths [verificationIndex]);
			verificationIndex++;
			www.Dispose();
			www = null;
		}

		if (verificationIndex < dataPaths.Length)
		{
			return false;
		}

		return true;
	}

	public static bool VerifyDatabases(ref WWW www, ref int verificationIndex, string[] dataPaths, ref string[] perDataPaths)
	{
		return _VerifyDatabases(ref www, ref verificationIndex, dataPaths, ref perDataPaths);
	}
	

	/*
	 * Check if there is a data file
	 */
	private static void _VerifyDb(WWW www, string perDataPath)
	{
		// Writes the downloaded bytes to perDataPath when no file is there yet, or when its length
		// or any byte differs from the download; an identical file is left untouched.
		if (File.Exists(perDataPath))
		{
			// Copying is skipped when the destination equals the request URL minus its first
			// FILE_ADDR.Length characters.
			if (perDataPath != www.url.Substring(FILE_ADDR.Length))
			{
				byte[] f1Bytes = File.ReadAllBytes(perDataPath);
				byte[] f2Bytes = www.bytes;

				// A length mismatch leads straight to rewriting; only equal lengths need the
				// byte-by-byte comparison.
				if (f1Bytes.Length == f2Bytes.Length)
				{
					bool check = true;

					for (int i = 0; i < f1Bytes.Length; i++)
					{
						if (f1Bytes [i] != f2Bytes [i])
						{
							check = false;
						}
					}

					if (check == false)
					{
						File.WriteAllBytes(perDataPath, www.bytes);
					}
				}
				else
				{
					File.WriteAllBytes(perDataPath, www.bytes);
				}
			}
		}
		else
		{
			File.WriteAllBytes(perDataPath, www.bytes);
		}
	}

	/*
	 * Local function, load db from project .apk
	 */
	private static WWW _LoadDb(string dbPath, out string perDbPath)
	{
		// For dbPath "game.db" the copy goes to persistentDataPath/game.db and the read comes from
		// assets/game.db inside the package at Application.dataPath. The request starts when the
		// WWW is constructed, and the caller polls isDone.
		perDbPath = Application.persistentDataPath + "/" + dbPath;
		
		WWW www = null;
		www = new WWW("jar:file://" + Application.dataPath + "!/assets/" + dbPath);

		return www;
	}
	
	#region query
	/*
	 * Local function, settable output results
	 * @param 1  db path
	 * @param 2+ query schemas
	 * 
	 * @return-reference 1 result
	 */ 
	private static bool _SearchDb(string dbPath, string[] arg1, string[] arg2, string[] arg3, string[] arg4, out object[][] res, out int num)
	{
		// Returns false and logs on any SqliteException. On success, num is the row count and res
		// holds one object array per row.
		res = null;
		num = 0;
		
		// Creates connection
		SqliteConnection conn = new SqliteConnection("URI=file:" + dbPath);
		try
		{
			// A failed open logs the error and returns false, leaving res null and num 0.
			conn.Open();
		}
		catch (SqliteException e)
		{
			Debug.LogError(e);
			conn.Close();
			conn = null;
			return false;
		}
		
		string queryArg = _CreateSearchQuery(arg1, arg2, arg3, arg4);
        // The count query runs first so res can be allocated with exactly one slot per returned
        // row.
        string queryCountArg = _CreateCountQuery(queryArg);
		try
		{
			// Creates command
			SqliteCommand commandCount = new SqliteCommand(queryCountArg, conn);
			// Creates reader
			SqliteDataReader readerCount = commandCount.ExecuteReader();
			
			try
			{
                while (readerCount.Read())
				{
                    // COUNT returns one row, so this loop runs once; res stays null if no row
                    // comes back.
                    num = readerCount.GetInt32(0);
					res = new object[num][];
				}
			}
			catch (SqliteException e)
			{
				Debug.LogError(e);
				readerCount.Close();
				readerCount = null;
				commandCount.Dispose();
				commandCount = null;
				conn.Close();
				conn = null;
				return false;
			}
			finally
			{
				// Only the count reader and command are released here; the connection stays open
				// for the main query.
				if (readerCount != null) readerCount.Close();
				readerCount = null;
				if (commandCount != null) commandCount.Dispose();
				commandCount = null;
			}
			
		
			// Creates command
			SqliteCommand command = new SqliteCommand(queryArg, conn);
			// Creates reader
			SqliteDataReader reader = command.ExecuteReader();
			
			int row = 0;
			try
			{
				while (reader.Read())
				{
					// Rows fill res in read order, which depends on the query running again with
					// the same row count.
					res[row] = new object[reader.FieldCount];
					for (int k = 0; k < res[row].Length; k++)
					{
						// Values are converted by the type name the reader reports: INTEGER to
						// int, REAL to float and TEXT to string. Any other name, such as a
						// lower-case or different spelling, matches no case and leaves that cell
						// null.
						string type = reader.GetDataTypeName(k);
						switch (type)
						{
							case "INTEGER":
								res [row] [k] = reader.GetInt32(k);
								break;
							case "REAL":
								res [row] [k] = reader.GetFloat(k);
								break;
							case "TEXT":
								res [row] [k] = reader.GetString(k);
								break;
							// BLOB and NULL cells stay null in the row array.
							case "BLOB":
								break;
							case "NULL":
								break;
						}
					}
					row++;			
				}
			}
			catch (SqliteException e)
			{
				Debug.LogError(e);
				reader.Close();
				reader = null;
				command.Dispose();
				command = null;
				conn.Close();
				conn = null;
				return false;
			}
			finally
			{
				if (reader != null) reader.Close();
				reader = null;
				if (command != null) command.Dispose();
				command = null;
				// The connection is closed after the last read, whether the read succeeded or not.
				if (conn != null) conn.Close();
				conn = null;
			}
		}
		catch (SqliteException e)
		{
			// Catches failures of ExecuteReader itself, which lie outside the inner try blocks.
			Debug.LogError(e);
			conn.Close();
			conn = null;
			return false;
		}
			
		return true;
	}
	
	public static bool SearchDb(string dbPath, string[] arg1, string[] arg2, string[] arg3, string[] arg4, out object[][] res, out int num)
	{
		return _SearchDb(dbPath, arg1, arg2, arg3, arg4, out res, out num);
	}

	private static bool _SearchDb(string dbPath, string[] arg1, string[] arg2, string[] arg3, string[] arg4, out object[][] res)
	{
		// Same search, with the row count thrown away; the count is still available as res.Length
		// when res is not null.
		int num = 0;
		return _SearchDb(dbPath, arg1, arg2, arg3, arg4, out res, out num);
	}
	
	public static bool SearchDb(string dbPath, string[] arg1, string[] arg2, string[] arg3, string[] arg4, out object[][] res)
	{
		return _SearchDb(dbPath, arg1, arg2, arg3, arg4, out res);
	}

	
	/*
	 * Local function, search over several databases,
	 * every one after the first is attached to the first
	 */
	private static bool _SearchDb(string[] dbPaths, string[] dbName, string[] arg1, string[] arg2, string[] arg3, string[] arg4, out object[][] res, out int num)
	{
		// dbPaths[0] is opened and each later dbPaths[i] is attached under dbName[i], so dbName
		// needs at least as many entries as dbPaths, and dbName[0] is never read. Tables in an
		// attached file are named in the table list as alias.table.
		res = null;
		num = 0;

		// check if any db listed to search
		if (dbPaths == null)
		{
			return false;
		}

		if (dbPaths.Length <= 0)
		{
			return false;
		}

		// Creates connections
		SqliteConnection conn = new SqliteConnection("URI=file:" + dbPaths[0]);
		try
		{
			// Open and every attach run inside the outer try, so a failing attach logs the error,
			// closes the connection and returns false.
			conn.Open();

			// attach every DatabaseTable
			for (int i = 1; i < dbPaths.Length; i++)
			{
				// Creates command (attach other Db)
				string queryAttachArg = _CreateAttachQuery(dbPaths[i], dbName[i]);
				// Attaching runs on the same connection, so every attached file stays reachable by
				// the queries that follow.
				SqliteCommand commandAttach = new SqliteCommand(queryAttachArg, conn);
				// Creates reader
				SqliteDataReader readerAttach = commandAttach.ExecuteReader();
				// The attach returns no rows, so its reader is closed at once to free the command
				// before the next one.
				readerAttach.Close();
				readerAttach = null;
				commandAttach.Dispose();
				commandAttach = null;
			}

			// Query from all databases
			string queryArg = _CreateSearchQuery(arg1, arg2, arg3, arg4);
			// The count and the main query below follow the same steps as the single-file search.
			string queryCountArg = _CreateCountQuery(queryArg);
			try
			{
				// Creates command
				SqliteCommand commandCount = new SqliteCommand(queryCountArg, conn);
				// Creates reader
				SqliteDataReader readerCount = commandCount.ExecuteReader();

				try
				{
                    while (readerCount.Read())
					{
                        num = readerCount.GetInt32(0);
                        res = new object[num][];
					}
				}
				catch (SqliteException e)
				{
					Debug.LogError(e);
					readerCount.Close();
					readerCount = null;
					commandCount.Dispose();
					commandCount = null;
					conn.Close();
					conn = null;
					return false;
				}
				finally
				{
					if (readerCount != null) readerCount.Close();
					readerCount = null;
					if (commandCount != null) commandCount.Dispose();
					commandCount = null;
				}


				// Creates command
				SqliteCommand command = new SqliteCommand(queryArg, conn);
				// Creates reader
				SqliteDataReader reader = command.ExecuteReader();

				int row = 0;
				try
				{
					while (reader.Read())
					{
						// Cells are converted by the same type-name rules as in the single-file
						// search.
						res[row] = new object[reader.FieldCount];
						for (int k = 0; k < res[row].Length; k++)
						{
							string type = reader.GetDataTypeName(k);
							switch (type)
							{
								case "INTEGER":
									res[row][k] = reader.GetInt32(k);
									break;
								case "REAL":
									res[row][k] = reader.GetFloat(k);
									break;
								case "TEXT":
									res[row][k] = reader.GetString(k);
									break;
								case "BLOB":
									break;
								case "NULL":
									break;
							}
						}
						row++;
					}
				}
				catch (SqliteException e)
				{
					Debug.LogError(e);
					reader.Close();
					reader = null;
					command.Dispose();
					command = null;
					conn.Close();
					conn = null;
					return false;
				}
				finally
				{
					if (reader != null) reader.Close();
					reader = null;
					if (command != null) command.Dispose();
					command = null;
					if (conn != null) conn.Close();
					conn = null;
				}
			}
		catch (SqliteException e)
		{
			// Catches failures of either ExecuteReader call, which lie outside the innermost try
			// blocks.
			Debug.LogError(e);
			conn.Close();
			conn = null;
			return false;
		}
		}
		catch (SqliteException e)
		{
			Debug.LogError(e);
			conn.Close();
			conn = null;
			return false;
		}

		return true;
	}
	
	public static bool SearchDb(string[] dbPaths, string[] dbName, string[] arg1, string[] arg2, string[] arg3, string[] arg4, out object[][] res, out int num)
	{
		return _SearchDb(dbPaths, dbName, arg1, arg2, arg3, arg4, out res, out num);
	}

	private static bool _SearchDb(string[] dbPaths, string[] dbName, string[] arg1, string[] arg2, string[] arg3, string[] arg4, out object[][] res)
	{
		// Same multi-file search, with the row count thrown away.
		int num = 0;
		return _SearchDb(dbPaths, dbName, arg1, arg2, arg3, arg4, out res, out num);
	}
	
	public static bool SearchDb(string[] dbPaths, string[] dbName, string[] arg1, string[] arg2, string[] arg3, string[] arg4, out object[][] res)
	{
		return _SearchDb(dbPaths, dbName, arg1, arg2, arg3, arg4, out res);
	}

	#endregion
	
}
