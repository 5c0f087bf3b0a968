using System;

/// <summary>
/// 名字集合
/// </summary>
[Serializable]
public class NameCollection
{
    /// <summary>
    /// AB包名
    /// </summary>
    public string AssetName;
    /// <summary>
    /// 自定义名
    /// </summary>
    public string PersonalName;
}
