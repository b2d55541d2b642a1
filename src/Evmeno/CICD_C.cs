/*
 * Uploads an Android App Bundle to a Google Play track by running fastlane supply as a hidden
 * child shell process. TryUpload_Func blocks until done and TryUpload_Cor is a coroutine; both run
 * the same checks in the same order. The track must not be None, the AAB and JSON key paths must
 * be non-blank and exist, ruby, gem and fastlane must each exit 0 for "-v", and the three
 * arguments must contain no shell-significant characters. Every command gets its start settings
 * from GetProcessStartInfo_Func, which picks cmd.exe or a bash login shell from
 * Application_C.GetOS_PlatformType. When an upload fails, the captured stdout and stderr go to
 * CallUploadFailReasonLog_Func, which matches known messages and logs a likely cause.
 */
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Collections.Concurrent;
using UnityEngine;

namespace Evmeno
{
    public static class CICD_C
    {
        /// <summary>
        /// The member name, lowercased, becomes fastlane's --track value (Beta gives "beta"), so
        /// renaming a member changes the track that is uploaded to.
        /// </summary>
        public enum GoogleTrack
        {
            None = 0, Internal = 10, Alpha = 20, Beta = 30, Production = 40,
        }


        const string LogTagStr = "[CICD]";
        public const string InternalKorStr = "내부 테스트";
        public const string AlphaKorStr = "알파 테스트";
        public const string BetaKorStr = "베타 테스트";
        public const string ProductionKorStr = "프로덕션";


        /// <summary>
        /// Blank messages are dropped. The message is passed as an argument to the "{0}" format, so
        /// braces inside it, such as JSON from fastlane, are not read as format placeholders.
        /// </summary>
        static void Log_NoStacktrace_Func(LogType _logType, string _logStr)
        {
            if (Evmeno_Library.IsNullOrWhiteSpace_Func(_logStr))
                return;

            UnityEngine.Debug.LogFormat(_logType, LogOption.NoStacktrace, null, "{0}", _logStr);
        }
        static void Log_Func(string _logStr) => Log_NoStacktrace_Func(LogType.Log, _logStr);
        static void LogWarning_Func(string _logStr) => Log_NoStacktrace_Func(LogType.Warning, _logStr);
        static void LogError_Func(string _logStr) => Log_NoStacktrace_Func(LogType.Error, _logStr);

        /// <summary>
        /// An extension method that maps each track to its Korean label constant. None and any
        /// undefined value give "Error".
        /// </summary>
        public static string GetKorStr_Func(this GoogleTrack _googleTrack)
        {
            switch (_googleTrack)
            {
                case GoogleTrack.Internal:
                    return InternalKorStr;
                case GoogleTrack.Alpha:
                    return AlphaKorStr;
                case GoogleTrack.Beta:
                    return BetaKorStr;
                case GoogleTrack.Production:
                    return ProductionKorStr;

                default:
                case GoogleTrack.None:
                    return "Error";
            }
        }

        /// <summary>
        /// Returns true only when fastlane exits with code 0. _passTime covers the time from entry
        /// to whichever return is taken, early validation failures included. The calling thread
        /// blocks through every tool check and the upload.
        /// </summary>
        public static bool TryUpload_Func(string _aabPath, string _packageName, string _jsonKeyPath, out System.TimeSpan _passTime, GoogleTrack _googleTrack = GoogleTrack.Internal)
        {
            var _now = System.DateTime.Now;
            _passTime = new System.TimeSpan();
            Log_Func($"{LogTagStr} 구글 콘솔 업로드 시작) Track:{_googleTrack} / Package:{_packageName}");

            if (_googleTrack == GoogleTrack.None)
            {
                CICD_C.LogError_Func($"[CICD] 업로드 트랙이 None 입니다.");
                _passTime = System.DateTime.Now - _now;
                return false;
            }
            if (Evmeno_Library.IsNullOrWhiteSpace_Func(_aabPath))
            {
                CICD_C.LogError_Func($"[CICD] AAB 경로가 비어있습니다.");
                _passTime = System.DateTime.Now - _now;
                return false;
            }
            if (!System.IO.File.Exists(_aabPath))
            {
                CICD_C.LogError_Func("[CICD] AAB 파일이 없습니다. : " + _aabPath);
                _passTime = System.DateTime.Now - _now;
                return false;
            }

            if (Evmeno_Library.IsNullOrWhiteSpace_Func(_jsonKeyPath))
            {
                CICD_C.LogError_Func($"[CICD] Json Key 경로가 비어있습니다.");
                _passTime = System.DateTime.Now - _now;
                return false;
            }
            if (!System.IO.File.Exists(_jsonKeyPath))
            {
                CICD_C.LogError_Func("[CICD] Json Key 파일이 없습니다. : " + _jsonKeyPath);
                _passTime = System.DateTime.Now - _now;
                return false;
            }

            // The three tool checks run one after another, each as a separate process with its
            // output logged. The first failure stops the upload.
            Log_Func("[CICD] 툴 체크) Ruby");
            if (!TryRunCmd_Func("ruby -v"))
            {
                CICD_C.LogError_Func("[CICD] Ruby가 설치되어 있지 않거나 PATH 등록이 안 됨.");
                _passTime = System.DateTime.Now - _now;
                return false;
            }

            Log_Func("[CICD] 툴 체크) Gem");
            if (!TryRunCmd_Func("gem -v"))
            {
                CICD_C.LogError_Func("[CICD] gem이 설치되어 있지 않거나 PATH 등록이 안 됨.");
                _passTime = System.DateTime.Now - _now;
                return false;
            }

            Log_Func("[CICD] 툴 체크) Fastlane");
            if (!TryRunCmd_Func("fastlane -v"))
            {
                CICD_C.LogError_Func("[CICD] fastlane이 설치되어 있지 않거나 PATH 등록이 안 됨.");
                _passTime = System.DateTime.Now - _now;
                return false;
            }

            // Each argument is placed inside double quotes in the command. Rejecting ", backtick,
            // $, % and line breaks stops a value from closing its quotes or being expanded by cmd
            // (%) or bash ($, backtick).
            if (!IsSafeCmdArg_Func(_packageName) || !IsSafeCmdArg_Func(_aabPath) || !IsSafeCmdArg_Func(_jsonKeyPath))
            {
                CICD_C.LogError_Func("[CICD] 패키지명/경로에 사용할 수 없는 문자(\", `, $, %, 줄바꿈)가 포함되어 있습니다.");
                _passTime = System.DateTime.Now - _now;
                return false;
            }

            string _cmdStr =
                "fastlane supply " +
                "--package_name \"" + _packageName + "\" " +
                "--aab \"" + _aabPath + "\" " +
                "--track \"" + _googleTrack.ToString().ToLower() + "\" " +
                "--json_key \"" + _jsonKeyPath + "\" " +
                "--skip_upload_metadata true " +
                "--skip_upload_images true " +
                "--skip_upload_screenshots true";

            Log_Func("[CICD] 업로드 실행) Track:" + _googleTrack.ToString().ToLower() + " / AAB:" + System.IO.Path.GetFileName(_aabPath));

            // The out variant is used so that stdout and stderr are available to the failure
            // analysis below.
            bool _ret = TryRunCmd_Func(_cmdStr, out int _exitCode, out string _stdOut, out string _stdErr);
            _passTime = System.DateTime.Now - _now;

            if (_ret)
                Log_Func($"{LogTagStr} 구글 콘솔 업로드 끝) Result:{_ret} / ExitCode:{_exitCode} / 소요시간 : " + _passTime.ToString());
            else
            {
                CICD_C.LogError_Func($"{LogTagStr} 구글 콘솔 업로드 실패) Result:{_ret} / ExitCode:{_exitCode} / 소요시간 : " + _passTime.ToString());
                CallUploadFailReasonLog_Func(_aabPath, _jsonKeyPath, _stdOut, _stdErr);
            }

            return _ret;
        }

        /// <summary>
        /// Runs the same checks as TryUpload_Func and reports only through _resultDel, which is
        /// invoked once on each path that finishes. The tool checks still call the blocking
        /// TryRunCmd_Func; only the upload runs through TryRunCmd_Cor. That inner coroutine is
        /// yielded as an IEnumerator, so a Unity coroutine runner must step this enumerator.
        /// </summary>
        public static System.Collections.IEnumerator TryUpload_Cor(string _aabPath, string _packageName, string _jsonKeyPath, System.Action<bool, System.TimeSpan> _resultDel, GoogleTrack _googleTrack = GoogleTrack.Internal)
        {
            var _now = System.DateTime.Now;
            bool _ret = false;

            Log_Func($"{LogTagStr} 구글 콘솔 업로드 시작) Track:{_googleTrack} / Package:{_packageName}");

            if (_googleTrack == GoogleTrack.None)
            {
                CICD_C.LogError_Func($"[CICD] 업로드 트랙이 None 입니다.");

                _resultDel?.Invoke(false, System.DateTime.Now - _now);
                yield break;
            }
            if (Evmeno_Library.IsNullOrWhiteSpace_Func(_aabPath))
            {
                CICD_C.LogError_Func($"[CICD] AAB 경로가 비어있습니다.");

                _resultDel?.Invoke(false, System.DateTime.Now - _now);
                yield break;
            }
            if (!System.IO.File.Exists(_aabPath))
            {
                CICD_C.LogError_Func("[CICD] AAB 파일이 없습니다. : " + _aabPath);

                _resultDel?.Invoke(false, System.DateTime.Now - _now);
                yield break;
            }

            if (Evmeno_Library.IsNullOrWhiteSpace_Func(_jsonKeyPath))
            {
                CICD_C.LogError_Func($"[CICD] Json Key 경로가 비어있습니다.");

                _resultDel?.Invoke(false, System.DateTime.Now - _now);
                yield break;
            }
            if (!System.IO.File.Exists(_jsonKeyPath))
            {
                CICD_C.LogError_Func("[CICD] Json Key 파일이 없습니다. : " + _jsonKeyPath);

                _resultDel?.Invoke(false, System.DateTime.Now - _now);
                yield break;
            }

            Log_Func("[CICD] 툴 체크) Ruby");
            if (!CICD_C.TryRunCmd_Func("ruby -v"))
            {
                CICD_C.LogError_Func($"[CICD] Ruby가 설치되어 있지 않거나 PATH 등록이 안 됨.");

                _resultDel?.Invoke(false, System.DateTime.Now - _now);
                yield break;
            }

            Log_Func("[CICD] 툴 체크) Gem");
            if (!CICD_C.TryRunCmd_Func("gem -v"))
            {
                CICD_C.LogError_Func($"[CICD] gem이 설치되어 있지 않거나 PATH 등록이 안 됨.");

                _resultDel?.Invoke(false, System.DateTime.Now - _now);
                yield break;
            }

            Log_Func("[CICD] 툴 체크) Fastlane");
            if (!CICD_C.TryRunCmd_Func("fastlane -v"))
            {
                CICD_C.LogError_Func($"[CICD] fastlane이 설치되어 있지 않거나 PATH 등록이 안 됨.");

                _resultDel?.Invoke(false, System.DateTime.Now - _now);
                yield break;
            }

            if (!IsSafeCmdArg_Func(_packageName) || !IsSafeCmdArg_Func(_aabPath) || !IsSafeCmdArg_Func(_jsonKeyPath))
            {
                CICD_C.LogError_Func("[CICD] 패키지명/경로에 사용할 수 없는 문자(\", `, $, %, 줄바꿈)가 포함되어 있습니다.");

                _resultDel?.Invoke(false, System.DateTime.Now - _now);
                yield break;
            }

            string _cmdStr =
                "fastlane supply " +
                "--package_name \"" + _packageName + "\" " +
                "--aab \"" + _aabPath + "\" " +
                "--track \"" + _googleTrack.ToString().ToLower() + "\" " +
                "--json_key \"" + _jsonKeyPath + "\" " +
                "--skip_upload_metadata true " +
                "--skip_upload_images true " +
                "--skip_upload_screenshots true";

            Log_Func($"[CICD] 업로드 실행) Track:" + _googleTrack.ToString().ToLower() + " / AAB:" + System.IO.Path.GetFileName(_aabPath));

            // These defaults remain if the callback never runs, and an exit code of -1 makes _ret
            // false.
            int _exitCode = -1;
            string _stdOut = null;
            string _stdErr = null;

            yield return CICD_C.TryRunCmd_Cor(_cmdStr, (int _resultExitCode, string _unusedStdOut, string _unusedStdErr) =>
            {
                _exitCode = _resultExitCode;
                _stdOut = _unusedStdOut;
                _stdErr = _unusedStdErr;
            }, true);

            // Success is judged from the exit code here, because TryRunCmd_Cor returns no bool.
            _ret = (_exitCode == 0);
            var _passTime = System.DateTime.Now - _now;

            if (_ret)
                Log_Func($"{LogTagStr} 구글 콘솔 업로드 끝) Result:{_ret} / ExitCode:{_exitCode} / 소요시간 : " + _passTime.ToString());
            else
            {
                CICD_C.LogError_Func($"{LogTagStr} 구글 콘솔 업로드 실패) Result:{_ret} / ExitCode:{_exitCode} / 소요시간 : " + _passTime.ToString());
                CallUploadFailReasonLog_Func(_aabPath, _jsonKeyPath, _stdOut, _stdErr);
            }
            _resultDel?.Invoke(_ret, _passTime);
        }

        /// <summary>
        /// 터미널 창 열지 않고 실행 (반응 없음 방지)
        /// </summary>
        public static bool TryRunCmd_Func(string _arg, bool _isLog = true)
        {
            return TryRunCmd_Func(_arg, out var _exitCode, out var _stdOutStr, out var _stdErrStr, _isLog);
        }
        /// <summary>
        /// 실패 원인 자동 해석용 out(exitCode/stdout/stderr)
        /// </summary>
        public static bool TryRunCmd_Func(string _arg, out int _exitCode, out string _stdOutStr, out string _stdErrStr, bool _isLog = true)
        {
            // A blank command, or an exception from Process.Start, returns false with exit code -1
            // and null output strings.
            _exitCode = -1;
            _stdOutStr = null;
            _stdErrStr = null;

            if (Evmeno_Library.IsNullOrWhiteSpace_Func(_arg))
            {
                LogError_Func("[CICD] 실행 커맨드가 비어있습니다.");
                return false;
            }

            var _process = new System.Diagnostics.Process();
            _process.StartInfo = GetProcessStartInfo_Func(_arg);

            var _oSb = new System.Text.StringBuilder();
            var _eSb = new System.Text.StringBuilder();

            // The data handlers run off the calling thread and append each line to its own
            // builder. A null Data value marks the end of the stream and is skipped.
            _process.OutputDataReceived += (_, _e) =>
            {
                if (_e.Data != null)
                    _oSb.AppendLine(_e.Data);
            };
            _process.ErrorDataReceived += (_, _e) =>
            {
                if (_e.Data != null)
                    _eSb.AppendLine(_e.Data);
            };

            try
            {
                _process.Start();
            }
            catch (System.Exception _e)
            {
                UnityEngine.Debug.LogError($"{CICD_C.LogTagStr} 커맨드 실행 실패) {_arg}\n{_e}");
                return false;
            }

            // Both streams are read asynchronously, so a child that writes a lot to one pipe
            // cannot stall while this thread waits for it to exit.
            _process.BeginOutputReadLine();
            _process.BeginErrorReadLine();
            _process.WaitForExit();

            // The builders are read only after the process has exited, so they hold the whole
            // output.
            _stdOutStr = _oSb.ToString();
            _stdErrStr = _eSb.ToString();
            _exitCode = _process.ExitCode;

            if (_isLog)
            {
                if (!Evmeno_Library.IsNullOrWhiteSpace_Func(_stdOutStr))
                    Log_Func(_stdOutStr);

                // Text on stderr is logged as a warning when the exit code is 0 and as an error
                // otherwise.
                if (!Evmeno_Library.IsNullOrWhiteSpace_Func(_stdErrStr))
                {
                    if (_exitCode == 0)
                        LogWarning_Func(_stdErrStr);
                    else
                        LogError_Func(_stdErrStr);
                }
            }

            return (_exitCode == 0);
        }

        /// <summary>
        /// 코루틴 버전(메인스레드가 WaitForExit로 멈추지 않게)
        /// </summary>
        static System.Collections.IEnumerator TryRunCmd_Cor(string _arg, System.Action<int, string, string> _resultDel, bool _isLog = true, float _timeoutSec = 0f)
        {
            if (Evmeno_Library.IsNullOrWhiteSpace_Func(_arg))
            {
                LogError_Func("[CICD] 실행 커맨드가 비어있습니다.");
                _resultDel?.Invoke(-1, null, "Empty command");
                yield break;
            }

            var _now = System.DateTime.Now;
            var _process = new System.Diagnostics.Process();
            _process.StartInfo = GetProcessStartInfo_Func(_arg);
            // Each line goes into both a queue and a builder. The queues are drained by the
            // coroutine into the Unity log, each line once because it is dequeued. The builders
            // keep the full text for the callback.
            var _oQueue = new System.Collections.Concurrent.ConcurrentQueue<string>();
            var _eQueue = new System.Collections.Concurrent.ConcurrentQueue<string>();
            var _oSb = new System.Text.StringBuilder();
            var _eSb = new System.Text.StringBuilder();

            _process.OutputDataReceived += (_, _e) =>
            {
                if (_e.Data != null)
                {
                    _oQueue.Enqueue(_e.Data);
                    _oSb.AppendLine(_e.Data);
                }
            };
            _process.ErrorDataReceived += (_, _e) =>
            {
                if (_e.Data != null)
                {
                    _eQueue.Enqueue(_e.Data);
                    _eSb.AppendLine(_e.Data);
                }
            };

            void _FlushLog_Func()
            {
                if (_isLog == false)
                    return;

                while (_oQueue.TryDequeue(out string _outStr))
                    Log_Func(CICD_C.LogTagStr + " " + _outStr);

                // Stderr lines are flushed as warnings whatever the eventual exit code.
                while (_eQueue.TryDequeue(out string _errStr))
                    LogWarning_Func(CICD_C.LogTagStr + " " + _errStr);
            }

            bool _starting = false;

            try
            {
                _starting = _process.Start();
            }
            catch (System.Exception _e)
            {
                CICD_C.LogError_Func(string.Format("{0} 커맨드 실행 실패) {1}\n{2}", CICD_C.LogTagStr, _arg, _e));
                _resultDel?.Invoke(-1, null, _e.ToString());
                yield break;
            }

            // Start returns false when no new process was started.
            if (_starting == false)
            {
                CICD_C.LogError_Func("[CICD] 커맨드 실행 실패) " + _arg);
                _resultDel?.Invoke(-1, null, "Process.Start returned false");
                yield break;
            }

            _process.BeginOutputReadLine();
            _process.BeginErrorReadLine();

            while (_process.HasExited == false)
            {
                _FlushLog_Func();

                // For example, with _timeoutSec 30 and 30.2 seconds elapsed, the process is killed
                // and the loop ends. An exception from Kill, such as when the process has already
                // exited, is ignored.
                if (0f < _timeoutSec)
                {
                    var _pass = System.DateTime.Now - _now;
                    if (_timeoutSec <= (float)_pass.TotalSeconds)
                    {
                        LogError_Func(string.Format("{0} 커맨드 타임아웃) {1}초\n{2}", CICD_C.LogTagStr, _timeoutSec, _arg));

                        try
                        {
                            _process.Kill();
                        }
                        catch { }

                        break;
                    }
                }

                yield return null;
            }

            try
            {
                // Called after the polling loop so that the process has finished. Exceptions are
                // swallowed.
                _process.WaitForExit();
            }
            catch { }

            // The last flush logs lines that arrived after the final poll.
            _FlushLog_Func();

            int _finishExitCode = _process.ExitCode;
            string _stdOut = _oSb.ToString();
            string _stdErr = _eSb.ToString();

            if (_isLog)
            {
                var _pass = System.DateTime.Now - _now;

                if (_finishExitCode == 0)
                    Log_Func(string.Format("{0} 커맨드 종료) ExitCode:{1} / 소요시간:{2}", CICD_C.LogTagStr, _finishExitCode, _pass));
                else
                    LogError_Func(string.Format("{0} 커맨드 종료) ExitCode:{1} / 소요시간:{2}", CICD_C.LogTagStr, _finishExitCode, _pass));
            }

            _resultDel?.Invoke(_finishExitCode, _stdOut, _stdErr);
        }

        /// <summary>
        /// 실패 원인 출력 (대표: UTF-8 경고 / JWT 시간 문제 / 권한·API 문제)
        /// </summary>
        static void CallUploadFailReasonLog_Func(string _aabPath, string _jsonKeyPath, string _stdOut, string _stdErr)
        {
            // Joins stdout and stderr so that every check below searches one text.
            string _all = StringBuilder_C.Append_Func(_stdOut, "\n", _stdErr);

            // Non-ASCII characters in a path cause only a warning and do not end the analysis. The
            // JSON key path is scanned only when the AAB path has none.
            bool _hasNonAscii = false;
            if (Evmeno_Library.IsNullOrWhiteSpace_Func(_aabPath) == false)
            {
                for (int i = 0; i < _aabPath.Length; ++i)
                {
                    if ((int)_aabPath[i] > 127)
                    {
                        _hasNonAscii = true;
                        break;
                    }
                }
            }
            if (_hasNonAscii == false && Evmeno_Library.IsNullOrWhiteSpace_Func(_jsonKeyPath) == false)
            {
                for (int i = 0; i < _jsonKeyPath.Length; ++i)
                {
                    if ((int)_jsonKeyPath[i] > 127)
                    {
                        _hasNonAscii = true;
                        break;
                    }
                }
            }

            if (_hasNonAscii)
                LogWarning_Func("[CICD] 경로에 한글/특수문자가 포함되어 있음. 툴/인코딩 이슈로 실패할 수 있으니 AAB/JSON Key 경로를 영문/숫자로 바꾸는 걸 권장함.");

            if (Evmeno_Library.IsNullOrWhiteSpace_Func(_all) == false &&
                _all.Contains("locale") && _all.Contains("UTF-8"))
                LogWarning_Func("[CICD] fastlane locale(UTF-8) 경고가 발생함. (한글 경로/메타데이터 업로드 시 UTF-8 로캘 세팅 필요)");

            #region Google JSON Error 파싱
            string _gErr = null;
            string _gDesc = null;
            string _gJson = null;

            if (Evmeno_Library.IsNullOrWhiteSpace_Func(_all) == false)
            {
                // Takes the last JSON error object in the output, ending at the first "}" after
                // its start. For example, {"error":"invalid_grant","error_description":"Invalid
                // JWT"} gives _gErr "invalid_grant" and _gDesc "Invalid JWT".
                int _jsonStart = _all.LastIndexOf("{\"error\":\"", System.StringComparison.Ordinal);

                if (0 <= _jsonStart)
                {
                    int _jsonEnd = _all.IndexOf("}", _jsonStart, System.StringComparison.Ordinal);

                    if (0 <= _jsonEnd)
                        _gJson = _all.Substring(_jsonStart, (_jsonEnd - _jsonStart + 1));
                }
            }

            if (Evmeno_Library.IsNullOrWhiteSpace_Func(_gJson) == false)
            {
                int _idx;

                _idx = _gJson.IndexOf("\"error\":\"", System.StringComparison.Ordinal);

                if (0 <= _idx)
                {
                    _idx += ("\"error\":\"".Length);

                    // A value ends at the next double quote. An empty value, where _idx equals
                    // _end, leaves the field null.
                    int _end = _gJson.IndexOf("\"", _idx, System.StringComparison.Ordinal);
                    if (_idx < _end)
                        _gErr = _gJson.Substring(_idx, (_end - _idx));
                }

                _idx = _gJson.IndexOf("\"error_description\":\"", System.StringComparison.Ordinal);
                if (0 <= _idx)
                {
                    _idx += ("\"error_description\":\"".Length);

                    int _end = _gJson.IndexOf("\"", _idx, System.StringComparison.Ordinal);

                    if (_idx < _end)
                        _gDesc = _gJson.Substring(_idx, (_end - _idx));
                }
            }

            if (Evmeno_Library.IsNullOrWhiteSpace_Func(_gErr) == false)
            {
                if (Evmeno_Library.IsNullOrWhiteSpace_Func(_gDesc) == false)
                    LogError_Func("[CICD] 업로드 실패 원인) " + _gErr + " / " + _gDesc);
                else
                    LogError_Func("[CICD] 업로드 실패 원인) " + _gErr);
            }
            #endregion

            // Blank output logs one message and stops, even when the JSON step found nothing.
            if (Evmeno_Library.IsNullOrWhiteSpace_Func(_all))
            {
                LogError_Func("[CICD] 업로드 실패 원인 자동 분석 실패) stdout/stderr가 비어있음");
                return;
            }

            // Checks run in order and the first matching one returns. The JWT case also logs local
            // time, UTC time, the offset and the time-zone id. A failure in reading the time zone
            // leaves the default offset and a null id.
            if (_all.Contains("invalid_grant") && _all.Contains("Invalid JWT"))
            {
                string _tzId = null;
                System.TimeSpan _tzOffset = default;

                try
                {
                    _tzId = System.TimeZoneInfo.Local.Id;
                    _tzOffset = System.TimeZoneInfo.Local.GetUtcOffset(System.DateTime.Now);
                }
                catch { }

                LogError_Func("[CICD] 해결) 시스템 시간/타임존 동기화 필요 (JWT iat/exp 불일치). Windows: 설정>날짜 및 시간>시간 자동 설정+지금 동기화 / macOS: 시스템 설정>일반>날짜 및 시간>자동으로 설정");
                Log_Func(string.Format("{0} 시간 정보) Local:{1:yyyy-MM-dd HH:mm:ss} / UTC:{2:yyyy-MM-dd HH:mm:ss} / Offset:{3} / TZ:{4}", LogTagStr, System.DateTime.Now, System.DateTime.UtcNow, _tzOffset, _tzId));

                return;
            }
            // This check does not return, so the more specific checks after it can still match and
            // add advice.
            if (_all.Contains("Signet::AuthorizationError") || _all.Contains("Authorization failed"))
                LogError_Func("[CICD] 업로드 실패 원인) 구글 인증 실패(Signet::AuthorizationError). invalid_grant(시간/키/권한) 케이스가 많음.");

            if (_all.Contains("insufficientPermissions") || _all.Contains("The current user has insufficient permissions"))
            {
                LogError_Func("[CICD] 해결) 서비스 계정 권한 부족. Play Console에서 서비스 계정 추가 후 릴리즈/편집 권한 부여 필요");
                return;
            }
            if (_all.Contains("accessNotConfigured") || _all.Contains("Google Play Android Developer API has not been used"))
            {
                LogError_Func("[CICD] 해결) GCP에서 Google Play Android Developer API 활성화 필요 (accessNotConfigured)");
                return;
            }
            if (_all.Contains("package") &&
                 (_all.Contains("not found") || _all.Contains("No application was found")))
            {
                LogError_Func("[CICD] 해결) 패키지명/앱 등록 문제. Play Console에 앱이 등록되어 있고 package_name이 정확한지 확인 필요");
                return;
            }
            if (_all.Contains("invalid_grant"))
            {
                LogError_Func("[CICD] 해결) invalid_grant. (1) 시스템 시간 동기화 (2) json key 재발급/교체 (3) 서비스 계정/권한/Play Console 연결 상태 확인 필요");
                return;
            }
            if (_all.Contains("does not allow any existing users", System.StringComparison.OrdinalIgnoreCase))
            {
                LogError_Func("[CICD] 업로드 실패 원인) 해당 트랙에 이미 더 높은 versionCode가 있거나, 새 빌드가 기존 유저 업그레이드를 지원하지 않음. versionCode를 기존 출시 버전보다 크게 올린 뒤 재빌드 필요.");
                return;
            }

            // Logged only when none of the returning patterns above matched.
            LogError_Func("[CICD] 업로드 실패 원인 자동 분석 실패) fastlane stderr 마지막 로그 확인 필요");
        }

        static System.Diagnostics.ProcessStartInfo GetProcessStartInfo_Func(string _cmdArg)
        {
            var _processStartInfo = new System.Diagnostics.ProcessStartInfo();

            #region 각 OS 별 경우의 수
            // On Windows, cmd /c first runs chcp 65001 to switch the console code page to UTF-8,
            // discards its output with >nul, and then runs the command after &. Every other OS,
            // Mac or unknown, goes to bash.
            if (Application_C.GetOS_PlatformType == PlatformType.WindowsPC)
            {
                _processStartInfo.FileName = "cmd.exe";
                _processStartInfo.Arguments = "/c chcp 65001>nul & " + _cmdArg;
            }
            else
            {
                _processStartInfo.FileName = "/bin/bash";
                // -l starts a login shell, so PATH set in the user's profile applies. The whole
                // command is passed to bash as one argument.
                _processStartInfo.ArgumentList.Add("-lc");
                _processStartInfo.ArgumentList.Add(_cmdArg);
            }
            #endregion


            #region 프로세스 입출력 리디렉션
            // Redirection is needed for BeginOutputReadLine and BeginErrorReadLine, and it
            // requires UseShellExecute to be false.
            _processStartInfo.RedirectStandardOutput = true;
            _processStartInfo.RedirectStandardError = true;
            #endregion


            #region 터미널 숨김 설정
            _processStartInfo.UseShellExecute = false;
            _processStartInfo.CreateNoWindow = true;
            #endregion


            #region 로그 인코딩 강제
            _processStartInfo.StandardOutputEncoding = System.Text.Encoding.UTF8;
            _processStartInfo.StandardErrorEncoding = System.Text.Encoding.UTF8;
            #endregion


            #region 프로세스에서 "UTF-8" locale 환경변수
            // These variables are set only in the child's copy of the environment and do not
            // change the Unity process.
            _processStartInfo.EnvironmentVariables["LANG"] = "en_US.UTF-8";
            _processStartInfo.EnvironmentVariables["LC_ALL"] = "en_US.UTF-8";

            // Fastlane의 출력에 ANSI 제어코드(색/진행/커서이동) 최소화
            _processStartInfo.EnvironmentVariables["FASTLANE_DISABLE_COLORS"] = "1";
            _processStartInfo.EnvironmentVariables["FASTLANE_HIDE_GITHUB_ISSUES"] = "1";
            _processStartInfo.EnvironmentVariables["FASTLANE_SKIP_UPDATE_CHECK"] = "1";
            _processStartInfo.EnvironmentVariables["CI"] = "1";
            #endregion


            return _processStartInfo;
        }

        /// <summary>
        /// bash -lc '...' 안에 들어가는 문자열 escape
        /// </summary>
        static string GetBashEscapedStr_Func(string _str)
        {
            // Wraps a string in single quotes and replaces each ' with '"'"', which closes the
            // quote, adds a double-quoted single quote and reopens. For example, a'b becomes
            // 'a'"'"'b'. A blank string gives ''.
            if (Evmeno_Library.IsNullOrWhiteSpace_Func(_str))
                return "''";

            if (_str.Contains("'"))
                _str = _str.Replace("'", "'\"'\"'");

            return "'" + _str + "'";
        }

        /// <summary>
        /// 커맨드 문자열의 따옴표 안에 들어가는 인자에 쉘이 해석하는 문자가 없는지 체크
        /// </summary>
        static bool IsSafeCmdArg_Func(string _str)
        {
            // Null or empty counts as acceptable. Blank paths are rejected earlier, but an empty
            // package name passes this check.
            if (string.IsNullOrEmpty(_str))
                return true;

            return _str.IndexOfAny(new char[] { '"', '`', '$', '%', '\r', '\n' }) < 0;
        }
    }
}
