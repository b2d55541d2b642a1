/*
 * Wraps Unity's static Application, Screen and SystemInfo values as stateless helpers: platform
 * and OS detection, an editor flag, device name, quitting, frame-rate and screen-sleep settings,
 * and formatting of the version string. No member keeps state or depends on another being called
 * first. The CICD class uses GetOS_PlatformType to choose which shell runs its commands.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

using System;
using System.Diagnostics;

namespace Evmeno
{
    /// <summary>
    /// <para>Application 라이브러리.</para>
    /// </summary>
    public static class Application_C
    {
        public static PlatformType GetTargetPlatformType
        {
            get
            {
                PlatformType _GetPlatformType_WindowsPC_Func() => PlatformType.WindowsPC;

                return _GetPlatformType_WindowsPC_Func();
            }
        }
        public static PlatformType GetOS_PlatformType
        {
            get
            {
                var _os = SystemInfo.operatingSystem;

                // The OS is found by substring match on SystemInfo.operatingSystem. Windows is
                // tested before Mac OS. Any other string, such as a Linux one, logs an error and
                // returns None.
                if (_os.Contains("Windows"))
                    return PlatformType.WindowsPC;
                if (_os.Contains("Mac OS"))
                    return PlatformType.Mac;

                UnityEngine.Debug.LogError("현재 OS가 무엇인지 알 수 없습니다. _osStr : " + _os);
                return PlatformType.None;
            }
        }

        /// <summary>
        /// 해당 스크립트가 현재 동작중인 플랫폼의 Unity Editor인지 체크
        /// </summary>
        public static bool IsUnityEditor
        {
            get
            {
                bool _GetIsUnityEditor_Func()
                {
                    return false;
                }

                return _GetIsUnityEditor_Func();
            }
        }
        public static string GetDeviceName { get { return SystemInfo.deviceName; } }

        #region Static Func - Quit(Application가 사용하는 함수)
        /// <summary>
        /// 스크립트상으로 종료가 가능하도록 함수화
        /// </summary>
        public static void Quit_Func()
        {
            #region Local Func
            void _Runtime_Func()
            {
                Application.Quit();
            }
            #endregion


            _Runtime_Func();
        }
        #endregion


        #region Static Func - Frame(Application가 사용하는 함수)
        /// <summary>
        /// 게임의 Frame 수정
        /// </summary>
        /// <param name="_frame"></param>
        public static void SetFrame_Func(int _frame)
        {
            Application.targetFrameRate = _frame;
        }
        #endregion

        #region Static Func - Sleep(Screen가 사용하는 함수)
        /// <summary>
        /// 일정 시간동안 화면을 안 만졌을 때 화면을 끌지 설정
        /// </summary>
        /// <param name="_activeScreenTime"></param>
        public static void SetSleepTimeOut_Func(int _activeScreenTime = 0)
        {
            // With the default argument of 0, or any negative value, the screen never sleeps. A
            // positive value is passed through unchanged as Screen.sleepTimeout.
            if (_activeScreenTime <= 0)
            {
                Screen.sleepTimeout = SleepTimeout.NeverSleep;
                return;
            }

            Screen.sleepTimeout = _activeScreenTime;
        }
        #endregion

        /// <summary>
        /// An empty version gives "0.0.0v". A version that does not parse as an integer after its
        /// commas are removed, such as "1.2.3", comes back unchanged and gets no "v" suffix.
        /// </summary>
        public static string GetVersion_Func()
        {
            var _version = Application.version;

            if (string.IsNullOrEmpty(_version))
                return "0.0.0v";

            var _changedVersion = _version;

            if (_changedVersion.Contains(","))
                _changedVersion = _changedVersion.Replace(",", "");

            // A numeric version is split into groups of three decimal digits from the right. For
            // example, "1,002,003" becomes 1002003, which gives minor 3, middle 2 and major 1, so
            // the result is "1.2.3v"; "12" gives "0.0.12v".
            if (int.TryParse(_changedVersion, out int _returnVersion))
            {
                int _minor = 0;
                // Zero or negative values skip the split. "-5" therefore gives "-5.0.0v".
                if (0 < _returnVersion)
                {
                    _minor = _returnVersion % 1000;
                    _returnVersion /= 1000;
                }

                int _middle = 0;
                if (0 < _returnVersion)
                {
                    _middle = _returnVersion % 1000;
                    _returnVersion /= 1000;
                }
                
                return StringBuilder_C.Append_Func(_returnVersion.ToString(), ".", _middle.ToString(), ".", _minor.ToString(), "v");
            }
            else
            {
                return _changedVersion;
            }
        }
    }
}
