/*
 * Inspector-serialized build settings: a three-part version and an official user data asset. The
 * version code packs the parts as version1*1,000,000 + version2*1000 + version3. When not set
 * manually, version3 can be reported one higher to name the next build. For example, with 1, 2 and
 * "5", the runtime code is 1002005, the non-runtime code is 1002006, and GetVersionStr_Func()
 * gives "1.2.6v".
 */
namespace Evmeno.Remocon {
    [System.Serializable]
    public class BuildSystem {
        #region InspectorString
        /// <summary>
        /// Inspector group labels. Each constant ending in S adds "/" to its label so the label can
        /// be used as a nested group path.
        /// </summary>
        public const string BasicInfoStr = "기본 정보";
        public const string Str2S = BasicInfoStr + "/";

        public const string ResolutionStr = "해상도";
        public const string Str3S = ResolutionStr + "/";

        public const string PublishSettingStr = "출시 세팅";
        public const string Str1S = PublishSettingStr + "/";

        public const string BuildStr = "빌드";

        public const string NotifyStr = "알림";
        #endregion

        #region Inspector
        [UnityEngine.SerializeField]
        private Test_UserData_C officialUserData;

        [UnityEngine.SerializeField]
        private bool isManualVersionSetting;

        [UnityEngine.SerializeField]
        private int version1;

        [UnityEngine.SerializeField]
        private int version2;

        [UnityEngine.SerializeField]
        private bool isForcedOfficalUserData = true;

        [UnityEngine.SerializeField]
        private string version3 = "0";
        #endregion

        public int GetVersionCode_Func(bool _isCallRuntime = true) {
            // Any "v" in version3 is removed before the text is parsed as an integer.
            int version3_intValue = GetNextVersion3_Func(_isCallRuntime).Replace("v", "").ToInt();

            // Each lower part gets three digits, so codes stay distinct only while version2 and
            // version3 are below 1000.
            return version1 * 1000000 + version2 * 1000 + version3_intValue;
        }

        private string GetNextVersion3_Func(bool _isCallRuntime = false) {
            // The stored version3 is returned as is when it is set manually or when the call is
            // made at runtime. Otherwise the next build number is returned, for example "5"
            // becomes "6".
            if (isManualVersionSetting || _isCallRuntime) {
                return version3;
            }
            else {
                return (version3.ToInt() + 1).ToString();
            }
        }

        public string GetVersionStr_Func(string _version3 = null) {
            if (string.IsNullOrWhiteSpace(_version3)) {
                // GetNextVersion3_Func is called with its default of false here, so the string
                // shows the incremented version3 unless manual setting is on.
                _version3 = GetNextVersion3_Func();
            }

            return $"{version1}.{version2}.{_version3}v";
        }

        public bool TryGetOfficialUserData(out Test_UserData_C _testUserDataC) {
            // The official data is given out only outside test mode and only when
            // isForcedOfficalUserData is set. In every other case the out value is null.
            if (EvmenoLibrary_C.IsTestMode == false && isForcedOfficalUserData) {
                _testUserDataC = officialUserData;

                return true;
            }

            _testUserDataC = null;

            return false;
        }
    }
}
