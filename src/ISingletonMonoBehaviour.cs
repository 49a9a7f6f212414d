/// <summary>
/// シーンを跨いで使われるのをを明示するためのインターフェース.
/// </summary>
interface ISingletonMonoBehaviour{
	/// <summary>
	/// Reports whether this instance is one meant to persist across scenes.
	/// </summary>
	bool isSingletonObject{get;}
}
