using UnityEngine;

/// <summary>
/// Reads one material item's columns from the shared data table, keyed by _ItemCode; nothing is
/// cached, so every property access looks the row up again.
/// </summary>
public class MaterialItem : ItemBase
{
    //Material table에 대한 정보를 가지고 온다. 자세한 내용은 MaterialTable.xml 참조

    public int			ItemType        { get { return (int)OBTARIX.DataTable.Instance.GetData(_ItemCode, "item_type"); } }			            //materialtable.type
    public int			TypeNameCode	{ get { return (int)OBTARIX.DataTable.Instance.GetData(_ItemCode, "type_name_code"); } }		    //아이템 종류 코드   (gray_000)
    public int			NameCode		{ get { return (int)OBTARIX.DataTable.Instance.GetData(_ItemCode, "name_code"); } }		        //아이템 이름 코드    (hm_00001)
    public string       Name            { get { return LocalizationUtil.GetName(NameCode); } }                                       //아이템 이름
    public int			DescriptionCode { get { return (int)OBTARIX.DataTable.Instance.GetData(_ItemCode, "description_code"); } }        //설명 코드
    public string       Description     { get { return LocalizationUtil.FindDescription(DescriptionCode); } }                       //설명
    public int          DescriptionCode2 { get { return (int)OBTARIX.DataTable.Instance.GetData(_ItemCode, "description_code2"); } }     //설명2 코드
    public string       Description2    { get { return LocalizationUtil.FindDescription(DescriptionCode2); } }                      //설명2
    public int			ItemType1		{ get { return (int)OBTARIX.DataTable.Instance.GetData(_ItemCode, "item_type1"); } }		    //상위 대분류 타입 material/Basicmaterial/Special/Gamble
    public int			ItemGrade       { get { return (int)OBTARIX.DataTable.Instance.GetData(_ItemCode, "item_grade"); } }			    //아이템 등급
    public int          ItemGradeCode   { get { return (int)OBTARIX.DataTable.Instance.GetData(_ItemCode, "item_grade_code"); } }          //아이템 등급 표시 코드
    public int			QuickMove		{ get { return (int)OBTARIX.DataTable.Instance.GetData(_ItemCode, "quick_move"); } }			    //퀵툴 UI상황 1 or 0
    public int			UseItem   		{ get { return (int)OBTARIX.DataTable.Instance.GetData(_ItemCode, "use_item"); } }		        //전투에서 사용하는 아이템
    public int          PriceGem        { get { return (int)OBTARIX.DataTable.Instance.GetData(_ItemCode, "price_gem"); } }             //가격 젬           (0일경우 무조건 판매불가)
    /// <summary>
    /// The cell is unboxed straight to bool, so the column must hold a bool value; any other stored
    /// type throws an InvalidCastException here.
    /// </summary>
    public bool         SellAble        { get { return (bool)OBTARIX.DataTable.Instance.GetData(_ItemCode, "sell_able") == true; } }       //판매가능유무
    public int          SellPrice       { get { return (int)OBTARIX.DataTable.Instance.GetData(_ItemCode, "sell_price"); } }             //판매 젬           (0일경우 무조건 판매 불가)
    public int          SellPriceGold   { get { return (int)OBTARIX.DataTable.Instance.GetData(_ItemCode, "sell_price_gold"); } }        //판매 골드           (0일경우 무조건 판매 불가)
    public int          EnchantBuff     { get { return (int)OBTARIX.DataTable.Instance.GetData(_ItemCode, "enchant_buff"); } }           //인첸트 속성 아이템일 경우 속성타입 코드
    
    /// <summary>
    /// The column name is built as "strengthen" plus idx, so idx 2 reads "strengthen2"; the table
    /// needs a column for each index a caller passes.
    /// </summary>
    public int          Strengthen(int idx) { return (int) OBTARIX.DataTable.Instance.GetData(_ItemCode, "strengthen" + idx); }         //강화 적용

    public int[] DirectMove()                                                                                                       //직접 이동 가능 맵코드     테이블에 대입해둔 맵 코드
    {
        // The cell holds a comma-separated list of map codes, for example "101,205" gives {101,
        // 205}.
        string  code    = (string)OBTARIX.DataTable.Instance.GetData(_ItemCode, "direct_move");  
        // An empty cell splits into one empty entry, which int.Parse rejects with a
        // FormatException; a missing cell gives null and Split throws.
        string[] _code  = code.Split( ',' );

        int[] _intCode = new int[_code.Length];

        for( int i = 0; i < _intCode.Length; i++)
        {
            // Every entry has to be a plain integer; spaces are tolerated by int.Parse, but any
            // other text throws and the whole array is lost.
            _intCode[i] = int.Parse( _code[i] );
        }

        return _intCode;                        
    }

    /// <summary>
    /// Reads a single map code from a numbered column, so idx 1 reads "direct_move1_code".
    /// </summary>
    public int DirectMove(int idx)  { return (int)OBTARIX.DataTable.Instance.GetData(_ItemCode, string.Format("direct_move{0}_code", idx)); }   //개별로 직접 이동 가능 맵코드
    public int ItemImgKey           { get { return (int)OBTARIX.DataTable.Instance.GetData( _ItemCode, "item_img_key"); } }

}
