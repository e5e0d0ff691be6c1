/*
 * Turns mission codes into names and checkers using the OBTARIX.DataTable singleton. ParsingType
 * reads a code's "type" column. GetName builds display text for Count and Sub missions, and
 * Parsing builds the matching checker from the remaining columns. Every other eType value gives an
 * empty name and a null checker.
 */
using UnityEngine;

namespace StageMission
{
    // 미션 상태.
    //=====================================사용안함=========================================
    public enum eMissionText
    {
        Count,
        MaxCount,
        Text,
    }
    //======================================================================================
    // 데이터 타입.
    public enum eType
    {
        /// <summary>
        /// None also serves as ParsingType's result for a missing code or type column.
        /// </summary>
        None = 0,               // 없음
        Count,                  // 횟수가중요한 미션
        //=====================================사용안함=========================================
        BoxState,               // 상자 
        //======================================================================================
        Sub,                    // Sub 미션
        //=====================================사용안함=========================================
        EscortNpc,              // 보호대상
        DefenseObject,          // 방어대상
        MonsterSummonObject,    // 발판위치에 관한 미션
        //======================================================================================
        Max,
    }

    namespace DataSet
    {
        /// <summary>
        /// All members used are static; the constructor does nothing.
        /// </summary>
        public class Parser
        {
            public Parser()
            {
            }

			public static string GetName(int Code, int Value)
			{
				string Name = string.Empty;
				eType type = ParsingType(Code);
				switch (type)
				{
					case eType.Count:
						// A Count name fills the localized template for the code with the target
						// value; a target of 30 is inserted as "30".
						Name = GameUtil.InsertName(LocalizationUtil.FindName(Code), new string[] { Value.ToString() });
						break;

					case eType.Sub:
						// For Sub missions, Value is a text code and is looked up directly instead
						// of being inserted.
						Name = LocalizationUtil.GetMent(Value);
						break;
				}

				return Name;
			}

            /// <summary>
            /// 미션의 코드, 변수들을 조건 판정 정보로 파싱합니다.
            /// </summary>
            /// <param name="Code">미션코드</param>
            /// <param name="Value">미션에 사용될 정보 </param>
            /// <returns>Null이면 파싱실패</returns>
            public static Checker.StageConditionBase Parsing(int Code, int Value)
            {
                eType type = ParsingType(Code);
                if (type == eType.None) return null;

                // All five columns must exist even for Sub missions, which read only
                // check_pattern.
                if (!SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasData(Code, "sub_type")) return null;
                if (!SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasData(Code, "sub_type2")) return null;
                if (!SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasData(Code, "data_code")) return null;
                if (!SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasData(Code, "check_pattern")) return null;
                if (!SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasData(Code, "check_point")) return null;

                switch (type)
                {
					case eType.Count: 
						int subType1 = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(Code, "sub_type");
						int subType2 = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(Code, "sub_type2");
						int data = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(Code, "data_code");
						int pattern = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(Code, "check_pattern");
						int CheckPoint = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(Code, "check_point");
						// Value becomes the checker's target count, and the table columns supply
						// the rest.
						return new Checker.CountMission(subType1, subType2, data, pattern, Value, CheckPoint);

					case eType.Sub:
						// Sub passes check_pattern as the checker's pattern and Value as its name
						// code.
						int sub_subType1 = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(Code, "check_pattern");
						int sub_subType2 = Value;
						return new Checker.SubMission(sub_subType1, sub_subType2);
                }

				return null;
            }

            /// <summary>
            /// 미션 타입을 리턴합니다.
            /// </summary>
            /// <param name="Code">미션코드(StageMission 참조)</param>
            private static eType ParsingType(int Code)
            {
                // A missing code and a missing type column both give None, which makes Parsing
                // return null.
                if (!SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasCode(Code)) return eType.None;
                if (!SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasData(Code, "type")) return eType.None;
                return (eType)((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(Code, "type"));
            }
        }
    }
}
