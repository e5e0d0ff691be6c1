/*
 * Loads a DataSet from a binary-serialized text asset obtained through AssetBundleManager, then
 * answers lookups keyed by integer unique codes whose first two decimal digits name the table.
 * GetRow resolves a code through a one-entry memo of the last hit, then a dictionary cache, then
 * the table's primary key, then a "code = N" filter; HasCode, HasData and GetData all go through
 * it. GetCodes and GetItemCodes instead take a table number directly and scan its "code" column. A
 * load must run before lookups, since most queries return null, false or an empty list while
 * dataSet is null.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.Serialization.Formatters;
using System.Text;
using UnityEngine;

namespace OBTARIX
{
	public class DataTable : SingletonGameObjectBase<DataTable>
	{
		// Code categories (first two digits) of the gacha tables, in the free numbers beside the shop's.
		public enum _Category { EVENT_GACHA = 26, COIN_GACHA = 27 }

		/// <summary>
		/// Null until the first load; IsLoadedData reports exactly this, and LoadDataTable skips
		/// reloading once it is set.
		/// </summary>
		DataSet dataSet;
		protected Dictionary<int, DataRow> cachedTableDataRows;
		/// <summary>
		/// Shared buffer for filter expressions, emptied by setting Length to 0 before each use.
		/// </summary>
		StringBuilder stringBuilder;

		DataTable()
		{
			cachedTableDataRows = new Dictionary<int, DataRow>();
			
			stringBuilder = new StringBuilder();
		}

		public bool IsLoadedData { get { return dataSet != null; } }

		public void LoadDataTables(Action afterEvent = null)
		{
			LoadDataTable(afterEvent);
		}

		/// <summary>
		/// Runs the whole load synchronously between showing and closing the progress dialog;
		/// afterEvent runs whether or not a load happened, so later calls only invoke the callback.
		/// </summary>
		void LoadDataTable(Action afterEvent)
		{
			if (dataSet == null)
			{
				SingletonGameObjectBase<NativeManager>.Instance.ShowProgressDialog("Loading Table...");

				SingletonGameObjectBase<AssetBundleManager>.Instance.LoadDataTable();

				TextAsset dataTableAsset = SingletonGameObjectBase<AssetBundleManager>.Instance.GetDataTable() as TextAsset;

				MemoryStream memoryStream = new MemoryStream(dataTableAsset.bytes);
				BinaryFormatter binaryFormatter = new BinaryFormatter();
				dataSet = (DataSet)binaryFormatter.Deserialize(memoryStream);

				// The bundle is unloaded only after Deserialize has consumed the asset's bytes.
				SingletonGameObjectBase<AssetBundleManager>.Instance.UnloadDataTable();

				SingletonGameObjectBase<NativeManager>.Instance.CloseProgressDialog();
			}

			if (afterEvent != null)
				afterEvent();

		}

		/// <summary>
		/// Coroutine form of the same load; it yields a two-second wait after the dialog opens, and
		/// the callback runs once, in whichever branch applies.
		/// </summary>
		IEnumerator ILoadDataTable(Action afterEvent)
		{
			if (dataSet == null)
			{
				SingletonGameObjectBase<NativeManager>.Instance.ShowProgressDialog("Loading Table...");

				yield return new WaitForSeconds(2.0f);

				SingletonGameObjectBase<AssetBundleManager>.Instance.LoadDataTable();

				TextAsset dataTableAsset = SingletonGameObjectBase<AssetBundleManager>.Instance.GetDataTable() as TextAsset;
			
				MemoryStream memoryStream = new MemoryStream(dataTableAsset.bytes);
				BinaryFormatter binaryFormatter = new BinaryFormatter();
				dataSet = (DataSet)binaryFormatter.Deserialize(memoryStream);

				SingletonGameObjectBase<AssetBundleManager>.Instance.UnloadDataTable();

				SingletonGameObjectBase<NativeManager>.Instance.CloseProgressDialog();

				if (afterEvent != null)
					afterEvent();
			}
			else if (afterEvent != null)
			{
				afterEvent();
			}

			yield break;
		}

		void UnloadTable(string resourceTableName)
		{
		}

		public void UnloadTables()
		{
			foreach (string tableName in DataTablePathInfo.Instance.TableList)
			{
				UnloadTable(tableName);
			}
		}

		/// <summary>
		/// The table name is the first two characters of the code's decimal string, e.g. 270010001
		/// gives "27"; a one-digit code makes Substring throw.
		/// </summary>
		public bool HasRow(int uniqueCode)
		{
			string tableCode = uniqueCode.ToString().Substring(0, 2);

			return HasRow(tableCode);
		}

		public bool HasRow(string tableName)
		{
			return dataSet.Tables.Contains(tableName);
		}

		/// <summary>
		/// uniqueID, code가 있는지 체크
		/// </summary>
		/// <returns><c>true</c>, if code was hased, <c>false</c> otherwise.</returns>
		/// <param name="uniqueCode">Unique code.</param>
		public bool HasCode(int uniqueCode)
		{
			if (dataSet != null)
			{
				DataRow row = GetRow(uniqueCode);
				return row != null;
			}

			return false;
		}

		/// <summary>
		/// 원하는 테이블에서 rowName에 존재하는지 확인
		/// </summary>
		/// <param name="uniqueCode">Unique code.</param>
		/// <param name="columnName">Property name.</param>
		public bool HasData(int uniqueCode, string columnName)
		{
			if (dataSet != null && !string.IsNullOrEmpty(columnName))
			{
				DataRow row = GetRow(uniqueCode);

				return row != null && row.Table.Columns.Contains(columnName);
			}

			return false;
		}

		/// <summary>
		/// uniqueCode의 DataRow의 캐싱데이터를 설정합니다.
		/// </summary>
		/// <param name="uniqueCode">Unique code.</param>
		public void SetCacheRow(int uniqueCode)
		{
			// Codes below 100000000 have fewer than nine digits and are ignored, so the
			// two-character prefix always exists here.
			if (uniqueCode < 100000000)
				return;

			if (dataSet != null)
			{
				if (!cachedTableDataRows.ContainsKey(uniqueCode))
				{
					string tableName = uniqueCode.ToString().Substring(0, 2);

					System.Data.DataTable table = dataSet.Tables[tableName];

					if (table == null)
						return;

					// Find searches the table's primary key; if that misses, the code is looked up
					// in the "code" column instead.
					DataRow row = table.Rows.Find(uniqueCode);
					if (row != null)
					{
						cachedTableDataRows.Add(uniqueCode, row);
					}
					else
					{
						// item code로 로우 가져오기
						stringBuilder.Length = 0;
						stringBuilder.AppendFormat("code = {0}", uniqueCode);
						DataRow[] rows = table.Select(stringBuilder.ToString());
						if (rows.Length > 0)
						{
							// Only the first matching row is cached; later rows with the same code
							// are never returned.
							cachedTableDataRows.Add(uniqueCode, rows[0]);
						}
					}
				}
			}
		}

		/// <summary>
		/// One-entry memo of the last row found by a fresh lookup; dictionary hits do not update
		/// it.
		/// </summary>
		DataRow previousDataRow;
		int previousDataRowUniqueCode = -1;

		/// <summary>
		/// 유니크 코드에 해당하는 DataRow를 구한다
		/// </summary>
		/// <returns>The row.</returns>
		/// <param name="uniqueCode">Unique code.</param>
		public DataRow GetRow(int uniqueCode)
		{
			if (uniqueCode < 100000000)
				return null;

			if (dataSet != null)
			{
				// Checked before the dictionary so repeated lookups of one code return
				// immediately.
				if (uniqueCode == previousDataRowUniqueCode)
					return previousDataRow;

				if (cachedTableDataRows.ContainsKey(uniqueCode))
				{
					return cachedTableDataRows[uniqueCode];
				}

				string tableName = uniqueCode.ToString().Substring(0, 2);

				System.Data.DataTable table = dataSet.Tables[tableName];

				if (table == null)
					return null;

				DataRow row = table.Rows.Find(uniqueCode);
				if (row != null)
				{
					// The key cannot already be present, because the ContainsKey test above
					// returned false.
					cachedTableDataRows.Add(uniqueCode, row);
					previousDataRowUniqueCode = uniqueCode;
					previousDataRow = row;
					return previousDataRow;
				}
				else
				{
					// item code로 로우 가져오기
					stringBuilder.Length = 0;
					stringBuilder.AppendFormat("code = {0}", uniqueCode);
					DataRow[] rows = table.Select(stringBuilder.ToString());
					if (rows.Length > 0)
					{
						cachedTableDataRows.Add(uniqueCode, rows[0]);
						previousDataRowUniqueCode = uniqueCode;
						previousDataRow = rows[0];
						return previousDataRow;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Returns every row of the table named by the prefix; unlike GetRow there is no nine-digit
		/// check, so a code below 10 throws.
		/// </summary>
		public DataRowCollection GetRows(int uniqueCode)
		{
			if (dataSet != null)
			{
				string tableName = uniqueCode.ToString().Substring(0, 2);
				System.Data.DataTable table = dataSet.Tables[tableName];
				if (table != null)
					return table.Rows;
			}
			return null;
		}

		/// <summary>
		/// tableCode is the table name itself (e.g. 27), not a full code; each "code" cell is
		/// unboxed to int, so that column must hold Int32 values.
		/// </summary>
		public List<int> GetCodes(int tableCode)
		{
			List<int> resultList = new List<int>();

			if (dataSet != null)
			{
				string tableName = tableCode.ToString();
				string columnName = "code";

				if (HasRow(tableName))
				{
					System.Data.DataTable table = dataSet.Tables[tableName];

					if (table != null && table.Columns.Contains(columnName))
					{
						foreach (DataRow row in table.Rows)
						{
							resultList.Add((int)row[columnName]);
						}
					}
				}
				else
				{
					Debug.LogError(GetType().Name + " GetCodes() : table name doesn't exist " + tableName);
				}
			}

			return resultList;
		}

		public List<int> GetCodes(int tableCode, int subType)
		{
			List<int> resultList = new List<int>();

			if (dataSet != null)
			{
				string tableName = tableCode.ToString();
				string columnName = "code";

				if (HasRow(tableName))
				{
					System.Data.DataTable table = dataSet.Tables[tableName];

					if (table != null && table.Columns.Contains(columnName))
					{
						foreach (DataRow row in table.Rows)
						{
							int data = (int)row[columnName];
							// Sub type is the digits after the table prefix: for tableCode 27 and
							// code 270030015, 270030015 / 10000 = 27003, minus 27000, gives 3.
							int loadedSubType = data / 10000 - tableCode * 1000;
							if (loadedSubType == subType)
							{
								resultList.Add(data);
							}
						}
					}
				}
				else
				{
					Debug.LogError(GetType().Name + " GetCodes() : table name doesn't exist " + tableName);
				}
			}

			return resultList;
		}

		/// <summary>
		/// A row qualifies when its class code equals needClassCode or is 0, and needLevel reaches
		/// its required level; each match adds 50 to totalRate, which is never reset, so totals
		/// accumulate across calls.
		/// </summary>
		public List<int> GetItemCodes(int tableCode, int needClassCode, int needLevel, int itemGrade, bool useGem, ref int totalRate)
		{
			List<int> resultList = new List<int>();

			if (dataSet != null)
			{
				string tableName = tableCode.ToString();
				string columnName = "code";
				string column1Name = "need_cha_class_code";
				string column2Name = "need_cha_level";

				if (HasRow(tableName))
				{
					System.Data.DataTable table = dataSet.Tables[tableName];

					if (table != null && table.Columns.Contains(columnName))
					{
						foreach (DataRow row in table.Rows)
						{
							int data = (int)row[columnName];
							int needCharClassCode = (int)row[column1Name];
							int neenCharLevel = (int)row[column2Name];

							// With needClassCode 3, rows with class 3 or class 0 pass.
							if (needCharClassCode == needClassCode || needCharClassCode == 0)
							{
								if (needLevel >= neenCharLevel)
								{
									resultList.Add(data);
									totalRate += 50;
								}
							}
						}
					}
				}
				else
				{
					Debug.LogError(GetType().Name + " GetCodes() : table name doesn't exist " + tableName);
				}
			}

			return resultList;
		}

		/// <summary>
		/// A missing code or column does the same thing outside Test play: it takes the WWW lock
		/// and shows a system popup whose OK button quits the application. In every failure case
		/// the method returns null.
		/// </summary>
		public object GetData(int uniqueCode, string columnName)
		{
			if (!HasCode(uniqueCode))
			{
				if (SingletonBase<GameInfo>.Instance._GamePlayType != GamePlayType.Test)
				{
					SingletonGameObjectBase<WWW>.Instance.GetLock();

					SystemPopupInfo info = new SystemPopupInfo(920801016, new System.Action (Application.Quit), UISystemPopUp.ButtonTextCode.OK);
					UISystemPopUp.Show(info, false);
				}

				return null;
			}

			if (dataSet != null)
			{
				// HasCode has already run GetRow for this code, so this call is answered from the
				// last-row memo.
				DataRow row = GetRow(uniqueCode);

				if (row != null)
				{
					if (row.Table.Columns.Contains(columnName))
					{
						return row[columnName];
					}
					else
					{
						if (SingletonBase<GameInfo>.Instance._GamePlayType != GamePlayType.Test)
						{
							SingletonGameObjectBase<WWW>.Instance.GetLock();

							SystemPopupInfo info = new SystemPopupInfo(920801016, new System.Action (Application.Quit), UISystemPopUp.ButtonTextCode.OK);
							UISystemPopUp.Show(info, false);
						}

						return null;
					}
				}
				else
				{
					Debug.LogError(GetType().Name + " GetData() : table code doesn't exist " + uniqueCode);
					return null;
				}	
			}
			else
			{
				Debug.LogError(GetType().Name + " GetData() : dataset could not be loaded " + uniqueCode);
				return null;
			}
		}

		/// <summary>
		/// Logs the change check, then swaps in Clone, which copies only the schema. Afterwards the
		/// tables exist but hold no rows, and because dataSet is not null, LoadDataTable will not
		/// reload it.
		/// </summary>
		public void RefreshData()
		{
			if (dataSet != null)
			{
				Debug.LogError("CheckChagneData() : " + CheckChagneData());
				DataSet newDataSet = dataSet.Clone();
				dataSet.Reset();
				dataSet = newDataSet;
			}				
		}

		public bool CheckChagneData()
		{
			if (dataSet != null)
			{
				// Returns false when any row is Modified and logs how many tables hold such rows.
				// Otherwise it returns HasChanges, so true means the set holds only added or
				// deleted rows.
				DataSet check = dataSet.GetChanges(DataRowState.Modified);

				if (check != null)
				{
					Debug.LogError("changes : " + check.Tables.Count);
					return false;
				}
				else
				{
					return dataSet.HasChanges();
				}
			}

			return false;
		}
	}
}
