namespace QFramework
{
    /// <summary>
    /// 安卓平台，应对各手机厂商的适配
    /// </summary>
    public enum PhonePlatfrom
    {
        /// <summary>
        /// The first member, so every default PhonePlatfrom value equals Huwei.
        /// </summary>
        Huwei,//华为
        Android,
    }
}
