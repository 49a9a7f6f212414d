/*
 * Keeps a static string-to-string table that is loaded from and saved to a text file of key=value
 * items joined by '&', using UTF-8 without a byte order mark. DataLoad replaces the table with a
 * file's contents, GetData and SetData work on it in memory, and Create writes it back sorted by
 * key. StageDownLoad only saves downloaded text to StageData.txt under the persistent data path; a
 * separate DataLoad on that path reads it into the table.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;

/// <summary>
/// データファイル
/// </summary>
public class DataFile : MonoBehaviour {
	
	
	
//	【 定数, static変数 】
	
	///===== デフォルト値 =====
	private static Encoding encoding = new UTF8Encoding( false );
	
	
	///===============================================
	///
	///								【 データファイル参照辞書 】
	///
	///===============================================
	
	// --- 1.0. 辞書データ
	private static Dictionary<string, string> mapinfo = new Dictionary<string, string>();
	
	
	//
	// ファイルが存在しているかどうか
	// 
    public static bool FileExists(string path){
        return File.Exists(path);
    }
	
	
	/// <summary>
	/// Coroutine that must be run with StartCoroutine; it writes the file only when the request has
	/// no error and returns non-empty text, and otherwise leaves any existing file as it is.
	/// </summary>
	public static IEnumerator StageDownLoad(string url) {
		using (WWW www = new WWW(url)) {
            yield return www;
            if( string.IsNullOrEmpty(www.error) ){
				
				Debug.Log("ロード成功 : " + www.text);
				
				//ファイル取得成功
				if (!string.IsNullOrEmpty(www.text)) {
					string filePath = Application.persistentDataPath + "/" + "StageData.txt";
					string savepath = Path.GetDirectoryName(filePath);
					 if( !Directory.Exists(savepath) ){
						 Directory.CreateDirectory(savepath);
					 }
					// Trailing '&' and spaces are trimmed, so "a=1&b=2&" is stored as "a=1&b=2",
					// the same form Create writes.
					File.WriteAllText(filePath , www.text.TrimEnd('&', ' '), encoding);
				}
            }
            else{
                Debug.LogWarning("エラー : " + www.error);
            }
        }

        yield return null;
	}

	//
	// データファイル読み込み.
	// 
	public static void DataLoad(string path ) {
		
		//存在していなかったら
		if( !File.Exists(path) ){
			// A missing file is created empty, so the read below succeeds and leaves the table
			// empty.
			File.WriteAllText(path, string.Empty, encoding);
		}
		
        // --- 1.0. 辞書データ
        mapinfo.Clear();

			using (StreamReader sr = new StreamReader(path, encoding)) {
				
			try {	
					
					//一行ずつ処理する.
					while( sr.Peek() >= 0 ){
						
						//１行を一単語追加.
						string str1 = sr.ReadLine();
						Debug.Log(" ロード ");

						//分割
						string[] strSplit1 = str1.Split( '&' ) ;
						
						// Each '&'-separated item is split on '='. The key is the text before the
						// first '=', and the value is the text up to the next '='. An item without
						// '=' (such as the empty one after a trailing '&') is skipped.
						for( int l = 0; l < strSplit1.Length; l++ ) {
								if( strSplit1[l].IndexOf( '=' ) < 0 ) continue;
							
								//分割
								string strSplit2 = strSplit1[l].Split( '=' )[0] ;
								// A key that appears twice in the file makes the Add below throw
								// ArgumentException, which the FileNotFoundException handler does
								// not catch.
								string strSplit3 = strSplit1[l].Split( '=' )[1] ;
								
								//辞書に格納.
								mapinfo.Add(strSplit2, strSplit3);
								
								Debug.Log("Load C = " + strSplit2 + " : D = " + strSplit3);
							}
					}//-while
					
				}
				//例外.
				catch( FileNotFoundException e ) {
					Debug.LogWarning(e);
				}
			}//-using
		}
	
	
	//ファイルをつくる
    public static void Create(string path) {

        string w_command = Path.GetFileName(path);
        string w_output = Path.GetFileNameWithoutExtension(path);


        // ソートして正規化
        SortedDictionary<string, string> sortedDic = new SortedDictionary<string, string>(mapinfo);

        // 出力 ---------------------------------
        StringBuilder sb = new StringBuilder();
		
        // 辞書ループ
        foreach (KeyValuePair<string, string> item in sortedDic) {
			
            sb.Append(item.Key.ToString());
            sb.Append("=");
            sb.Append(item.Value.ToString());
            // Keys and values are written unescaped, so one containing '&' or '=' splits
            // differently when DataLoad reads it back; e.g. a table holding b=2 and a=1 is written
            // as "a=1&b=2".
            sb.Append("&");
        }
		
        string directory = Path.GetDirectoryName(path);
        if( !Directory.Exists(directory) ){
			Directory.CreateDirectory(directory);
		}
		

        File.WriteAllText(path, sb.ToString().TrimEnd('&', ' '), encoding);
    }



    //
    // 現在保存しているコマンド情報をデバッグ出力する
    //
    public static void CommandInfo() {
        foreach (string key in mapinfo.Keys) {
            Debug.Log("Key=" + key);
			Debug.Log("Data=" + mapinfo[key].ToString());
        }
    }
	
	
	//
    // データ取得(GetDataCommand)
    //
    public static string GetData(string command) {
		
		// A missing command yields an empty string rather than null, so callers cannot tell an
		// absent key from one stored with an empty value.
		string str = string.Empty;

		//指定の文字列が含まれているか.
		if( mapinfo.ContainsKey(command) ) {
            str = mapinfo[command].ToString();
        }
		
       return str;
	}


    //
    // データ上書き
    //
    public static void SetData(string command, string data) {
		
		//項目がなかったら.
        if (!mapinfo.ContainsKey(command)) {
            // Adds the key if absent and overwrites it otherwise; the change stays in memory until
            // Create writes the file.
            mapinfo.Add(command, data);
        }
        else {
            mapinfo[command] = data;
        }
	}
	
}
