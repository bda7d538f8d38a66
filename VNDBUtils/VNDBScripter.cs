using System;
using System.IO;
using MqDBTools404;
using MqUtilsNET;
using System.Runtime.InteropServices;

namespace VNDBUtils
{
	/// <summary>
	/// Contains functions for creating a database and installing schema and current data on an
	/// empty database.
	/// </summary>
	[ComVisible(true)]
	public class VNDBScripter
	{
		#region "Public Members"
		/// <summary>
		/// Traverse the given folder, looking for folders that contain either a DBInfo.ini file.
		/// Assume that the containing folder name specifies the DB name.
		/// If the folder contains a DBInfo.ini file, then run (recursively) the SQL files in
		/// the "Schema"  and "Data" subfolder
		/// </summary>
		/// <param name="sFolder">String Folder containing DBInfo.ini files </param>
		/// <returns>Boolean True: Works</returns>
		[ComVisible(true)]
		public bool CreateDBsFromFolder(string sFolder, string sSQLServer)
		{
			// Each subfolder is tried on its own, so one failure does not stop the rest, but any
			// failure makes the result false. An exception while listing the folder also returns
			// false.
			try
			{
				bool bReturn = true;
				foreach(string sDBInfoFolder in Directory.GetDirectories(sFolder))
				{
					if (!CreateDBFromScripts(sDBInfoFolder, sSQLServer))
					{
						MqEventLog.LogWarning("VNDBScripter.CreateDBsFromFolder - failed with folder " + sDBInfoFolder);
						bReturn = false; 
					} 
				}
				return bReturn;
			}
			catch (Exception ex)
			{
				MqEventLog.LogError(ex);
				return false;
			}
		}
		#endregion //Public Members


		#region "Private Members"

		/// <summary>
		/// Recursively execute SQL scripts - use to create database.
		/// Will also create the new database
		/// </summary>
		/// <param name="sDBInfoFolder">String Folder containing DBInfo.ini file to process </param>
		/// <returns>Bool True = Successful; False = Failed </returns>
		private bool CreateDBFromScripts(string sDBInfoFolder, string sSQLServer)
		{
			try
			{
				// Stays false on every early exit (no ini, empty name, failed login, database
				// already present), so only a full schema and data run reports success.
				bool bReturn = false;

				string sIniFile = Path.Combine(sDBInfoFolder, "DBInfo.ini");
				if(File.Exists(sIniFile))
				{
					var oIniMgr = new VNIniMgr(sIniFile);
					string sDBName = oIniMgr.Read("Name", "DBInfo");
					string sUser = "censusapplication";
					string sUserPW = CEN_PASSWORD();

					// An empty Name skips the folder with no log entry and returns false.
					if(sDBName != "")
					{
						var oMqSQL = new CMqSQLServer();
						string sErrMsg = "";
						bool bWin = true;
						if(oMqSQL.LogInSA(ref sErrMsg, ref sSQLServer, ref bWin))
						{
							// Check if database already exists
							string sSQL = "SELECT COUNT(*) FROM sys.databases WHERE Name='" + sDBName.Replace("'", "''") + "'";
							// Single quotes in the name are doubled for the literal above. A count
							// of 0 means no database of that name exists yet.
							int iCnt = oMqSQL.RunStoredProcedureOneResult(ref sSQL);
							if(iCnt == 0)
							{
								MqEventLog.LogInformation("Creating Database " + sDBName);
								// Closing brackets are doubled so the name stays one bracketed
								// identifier, e.g. a]b becomes [a]]b].
								sSQL = "CREATE DATABASE [" + sDBName.Replace("]", "]]") + "]";
								if(oMqSQL.RunStoredProcedureNoResults(ref sSQL, false, 0, 0))
								{
									// Need to run this command separately
									try
									{
										// A failure here is only logged as a warning; the new
										// database is still populated.
										sSQL = "ALTER DATABASE [" + sDBName.Replace("]", "]]") + "] SET AUTO_CLOSE OFF";
										oMqSQL.RunStoredProcedureNoResults(ref sSQL, false, 0, 0);
									}
									catch (Exception)
									{
										MqEventLog.LogWarning("Unable to set Auto Close to off for " + sDBName);
									}

									// The scripts run in the new database under the application
									// login, not the SA session.
									if(oMqSQL.LogIn(ref sUser, ref sUserPW, ref sDBName, ref sSQLServer))
									{
										// Create Db if it doesn't already exist using Schema scripts
										string sSchemaFolder = Path.Combine(sDBInfoFolder, "Schema");
										string sDataFolder = Path.Combine(sDBInfoFolder, "Data");
										// Both folders must exist. If either is missing, nothing
										// runs and false is returned, but the database created
										// above remains. Data runs only after every schema file
										// succeeds.
										if(Directory.Exists(sSchemaFolder) && Directory.Exists(sDataFolder))
										{
											// Execute Schema SQL scripts
											if(ExecuteSQLFiles(sSchemaFolder, oMqSQL, false))					 
											{
												// Execute Data SQL Scripts
												bReturn = ExecuteSQLFiles(sDataFolder, oMqSQL, true);
											}
										}
									}
								}//create sql db works
							}
							else
							{
								MqEventLog.LogWarning("CreateDBFromScripts - " + sDBName + " not created because it already exists on server " + sSQLServer); 
							}//db does not already exist
						}//logged in to sql server
					}//db name is not null
				}
				else
				{
					MqEventLog.LogWarning("Unable to create DB, " + sIniFile + " doesn't exist"); 
				}//ini file does not exist

				return bReturn;
			}
			catch (Exception ex)
			{
				MqEventLog.LogError(ex);
				return false;
			}
		}

		/// <summary>
		/// Recursively executes .SQL scripts in the given folder and all subfolders
		/// </summary>
		/// <param name="sFolder">string Folder to search for .sql files </param>
		/// <param name="oSQLSvr">CMqSQLServer instance connected to the SQL server instance</param>
		/// <returns>bool True = Successful; False = Failed </returns>
		private bool ExecuteSQLFiles(string sFolder, CMqSQLServer oSQLSvr, bool bRunSingleLine)
		{
			try
			{
				bool bReturn = true;

				// Get list of SQL files
				string[] sSQLFiles = Directory.GetFiles(sFolder, "*.sql");
				// Files run in ordinal name order, e.g. "10_a.sql" runs before "2_a.sql".
				Array.Sort(sSQLFiles, StringComparer.Ordinal);

				foreach(string sFile in sSQLFiles)
				{
					string sSQL = File.ReadAllText(sFile);
					// iStart is one past the start of the current block; the copy begins at iStart
					// - 1.
					int iStart = 1;
					int iEnd = 0;
					string sSQLBlock = "";
					if(sSQL != "")
					{
						if(bRunSingleLine)
						{
							// Splits the file at each "INSERT [dbo]." after the current block and
							// runs each piece on its own. With the next match at index 20, the
							// first block is characters 0-18 and the next starts at 19. When
							// IndexOf returns -1, the rest of the text runs and the loop ends.
							while(iStart > 0)
							{
								// To get round some Tracking table issues,
								// Split the SQL calls for the tblTracking records into separate calls.
								// That's all the *.sql files seem to contain anyway!
								iEnd = sSQL.IndexOf("INSERT [dbo].", iStart + 1);
								if(iEnd - iStart > 0)
									sSQLBlock = sSQL.Substring(iStart - 1, iEnd - iStart);
								else
									sSQLBlock = sSQL.Substring(iStart - 1);
								// &= keeps running later blocks after a failure while keeping the
								// result false.
								bReturn &= ExecuteSQL(sSQLBlock, oSQLSvr);
								iStart = iEnd;
							}
						}
						else
						{
							// Schema files are sent whole, one call per file.
							bReturn &= ExecuteSQL(sSQL, oSQLSvr);
						}
					}
				}

				return bReturn;
			}
			catch (Exception ex)
			{
				MqEventLog.LogError(ex);
				return false;
				
			}
		}

		private bool ExecuteSQL(string sSQL, CMqSQLServer oSQLSvr)
		{
			try
			{
				bool bReturn = true;

				// Empty text counts as success and no call is made.
				if(sSQL != "")
				{
					try
					{
						bool bDummy = false;
						int iDummy = 0;
						int iDummy2 = 0;
						// A failure is logged with the full SQL text and reported as false rather
						// than thrown, so callers go on to the next statement.
						if(!oSQLSvr.RunStoredProcedureNoResults(ref sSQL, ref bDummy, ref iDummy, ref iDummy2))
						{
							MqEventLog.LogWarning("VNDBScripter.ExecuteSQLFiles - failed with " + sSQL);
							bReturn = false; 
						}
					}
					catch (Exception ex)
					{
						MqEventLog.LogError(ex);
						MqEventLog.LogWarning("VNDBScripter.ExecuteSQLFiles - failed with " + sSQL);
						bReturn = false; 
					}
				}

				return bReturn;
			}
			catch (Exception ex)
			{
				MqEventLog.LogError(ex);
				return false;
			}
			
		}

		private string CEN_PASSWORD()
		{
			string sPW = "<CEN_DB_PASSWORD>";
			try
			{
				return sPW;
			}
			catch (Exception ex)
			{
				MqEventLog.LogError(ex);
				return sPW;
			}
		}

		#endregion //Private Members
	}
}
