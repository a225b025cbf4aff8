/*
 * Start copies the inspector's mode, platform and package into the static fields, then calls the
 * one abstract launch method that matches Mode. A Mode outside the three cases launches nothing,
 * and subclasses supply the launches. Until this Start runs, the statics hold their defaults or
 * the last manager's values, so code reading them must run after it.
 */
using UnityEngine;

namespace QFramework
{
    /// <summary>
    /// 启动入口：场景中的管理物体在 Start 时公布环境、平台与包类型，再按环境模式启动。
    /// </summary>
    public abstract class MainManager : MonoBehaviour
    {
        #region 检视面板
        public EnvironmentMode Mode;
        public PhonePlatfrom Platform;
        public PackageType Package;
        #endregion

        #region 各界面读取的共享值
        public static EnvironmentMode mShareMode;
        public static PhonePlatfrom SharePhonePlatform;
        public static PackageType SharePackageType;
        #endregion

        private void Start()
        {
            mShareMode = Mode;
            SharePhonePlatform = Platform;
            SharePackageType = Package;
            switch (Mode)
            {
                case EnvironmentMode.Developing:
                    LaunchInDevelopingMode();
                    break;
                case EnvironmentMode.Test:
                    LaunchInTestMode();
                    break;
                case EnvironmentMode.Production:
                    LaunchInProductionMode();
                    break;
            }
        }

        protected abstract void LaunchInDevelopingMode();
        protected abstract void LaunchInTestMode();
        protected abstract void LaunchInProductionMode();
    }
}
