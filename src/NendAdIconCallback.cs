/// <summary>
/// アイコン広告の読み込みステータスを通知するイベントに渡されるハンドラを実装するインターフェイスです
/// </summary>
public interface NendAdIconCallback {

	/// <summary>
	/// アイコン広告の読み込みが終了すると、このメソッドが呼ばれます
	/// </summary>
	void OnFinishLoadIcon ();

	/// <summary>
	/// アイコン広告がタップされたときに、このメソッドが呼ばれます
	/// </summary>
	void OnClickIconAd ();

	/// <summary>
	/// 広告を取得できると、このメソッドが呼ばれます.
	/// </summary>
	void OnReceiveIconAd ();

	/// <summary>
	/// 広告を取得できない場合、このメソッドが呼ばれます.
	/// </summary>
	/// <param name="errorCode">エラーコード</param>
	/// <param name="message">エラーメッセージ</param>
	void OnFailToReceiveIconAd (NendErrorCode errorCode, string message);
}
