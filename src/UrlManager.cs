/*
 * Maps the current language to a data-table code and reads that row's key column as a URL, which
 * OpenFacebook passes to Application.OpenURL. GetUrlCode returns 0 for an empty language string or
 * for a code missing from the table. GetUrl turns 0 into an empty string, and OpenFacebook then
 * opens nothing. OpenCustomerCenter opens a fixed address.
 */
using UnityEngine;

public class UrlManager : MonoBehaviour
{
    public static int GetUrlCode()
    {
        // This value is kept when the language matches none of the branches below.
        int code = 82200002;
        string sLocal = LocalizationUtil.GetLanguage();

        if( sLocal == string.Empty )
        {
            return 0;
        }

        // Compares the language string with each enum name, case-sensitively and in the order
        // shown.
        if( LocalizationUtil.e_Language.kr.ToString().CompareTo( sLocal ) == 0 )
        {
            code = 822000001;
        }
        else if( LocalizationUtil.e_Language.us.ToString().CompareTo( sLocal ) == 0 )
        {
            code = 822000002;
        }
        else if( LocalizationUtil.e_Language.cn.ToString().CompareTo( sLocal ) == 0 )
        {
            code = 822000003;
        }
        else if( LocalizationUtil.e_Language.tw.ToString().CompareTo( sLocal ) == 0 )
        {
            code = 822000004;
        }
        else if( LocalizationUtil.e_Language.th.ToString().CompareTo( sLocal ) == 0 )
        {
            code = 822000005;
        }
        else if( LocalizationUtil.e_Language.id.ToString().CompareTo( sLocal ) == 0 )
        {
            code = 822000006;
        }
        else if( LocalizationUtil.e_Language.jp.ToString().CompareTo( sLocal ) == 0 )
        {
            code = 822000007;
        }
        
        else if( LocalizationUtil.e_Language.tr.ToString().CompareTo( sLocal ) == 0 )
        {
            code = 822000014;
        }

        // The code must exist in the table and also carry a code column; otherwise 0 is returned.
        if( false == SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasCode( code ) )
        {
            return 0;
        }

        if( false == SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasData( code, "code" ) )
        {
            return 0;
        }


        return code;
    }

    public static string GetUrl()
    {
        int nUrlCode = GetUrlCode();
        if( nUrlCode <= 0 )
        {
            return string.Empty;
        }

        // The cast assumes the key column holds a string.
        return( string )SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData( nUrlCode, "key" );
    }


    public static void OpenFacebook()
    {
        string sUrl = GetUrl();
        if( sUrl == string.Empty )
        {
            return;
        }

        Application.OpenURL( sUrl );        
    }


    //! 문의하기
    public static void OpenCustomerCenter()
    {
        Application.OpenURL("https://support.example/hc/ko/requests/new");
    }
}
