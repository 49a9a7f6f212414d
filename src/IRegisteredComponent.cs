using System;
/// <summary>
/// ゲーム中に登録されるComponentのInterface.
/// </summary>
public interface IRegisteredComponent{
    /// <summary>
    /// 登録するためのFindObjectの対象とするComponentのBaseClassのTypeを
    /// 返す関数。
    /// Typeof(Component継承クラス名)でTypeを取得。
    /// 取得したTypeはGetComponentの引数に渡されるので、これを使うクラスではRequireComponentが導入されなければならない
    /// </summary>
    /// <returns>The register base class type.</returns>
    Type GetRegisteredComponentBaseClassType();
}
