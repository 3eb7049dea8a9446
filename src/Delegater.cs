/// <summary>
/// 引数なしのコールバック (callbacks of ads, popups, alerts and intro pages).
/// </summary>
public delegate void Delegater();
