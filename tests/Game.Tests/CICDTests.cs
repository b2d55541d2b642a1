/*
 * Drives CICD_C's shell-command and upload helpers end to end, with a temporary HOME whose
 * .bash_profile puts the fastlane tool folder first on PATH. Console output and error are both
 * captured in one log, so the asserts can look for lines from either stream. The test first checks
 * that quoted arguments pass through TryRunCmd_Func intact. It then uploads with a real key file
 * and expects success, and finally uploads with a dangling key link and expects a failure report.
 * HOME and the console writers are put back in finally because both are process-wide.
 */
using System;
using System.IO;
using Evmeno;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The upload through the login shell, with the fastlane stand-in (stubs/fastlane) first on its PATH.
    /// </summary>
    [Collection("Engine")]
    public class CICDTests
    {
        [Fact]
        public void Upload_RunsFastlaneSupplyAndExplainsAMissingKeyFromItsOutput()
        {
            SceneRun.Reset_Func();
            string home = Application.persistentDataPath;
            // The fastlane folder is found two directories above Resources.RootPath, and
            // GetFullPath makes the PATH entry absolute so it does not depend on the login shell's
            // working directory.
            string toolPath = Path.GetFullPath(Path.Combine(Resources.RootPath, "..", "..", "stubs", "fastlane"));
            // Prepending to $PATH puts this fastlane ahead of any other fastlane on the machine
            // when the login shell reads the profile.
            File.WriteAllText(Path.Combine(home, ".bash_profile"), "PATH=\"" + toolPath + ":$PATH\"\n");
            string aabPath = Path.Combine(home, "game.aab");
            string keyPath = Path.Combine(home, "key.json");
            File.WriteAllText(aabPath, "aab");
            File.WriteAllText(keyPath, "{}");
            // A link to a key that is gone passes the code's own check (File.Exists answers for the link).
            string goneKeyPath = Path.Combine(home, "gone.json");
            // Nothing is ever created under unmounted, so fastlane, which follows the link, finds
            // no file there.
            File.CreateSymbolicLink(goneKeyPath, Path.Combine(home, "unmounted", "key.json"));

            string oldHome = Environment.GetEnvironmentVariable("HOME");
            TextWriter oldOut = Console.Out, oldError = Console.Error;
            StringWriter log = new StringWriter();
            // HOME must point at the temporary folder before any command runs, or the login shell
            // would read the real profile instead of the one written above.
            Environment.SetEnvironmentVariable("HOME", home);
            Console.SetOut(log);
            Console.SetError(log);
            try
            {
                // printf prints each argument followed by |, so the output a b|it's| shows that a
                // b stayed one argument and the escaped quote in it\'s reached printf unchanged.
                Assert.True(CICD_C.TryRunCmd_Func("printf '%s|' \"a b\" it\\'s", out _, out string stdOut, out _));
                Assert.Equal("a b|it's|", stdOut.TrimEnd());

                // No track argument is passed, and the log check below expects track | internal,
                // so internal is the default track.
                Assert.True(CICD_C.TryUpload_Func(aabPath, "com.evmeno.game", keyPath, out TimeSpan passTime));
                Assert.True(passTime > TimeSpan.Zero);
                foreach (string line in new[] { "ruby 3.3.0", "3.5.3", "fastlane 2.228.0", "package_name | com.evmeno.game", "aab | " + aabPath, "track | internal", "json_key | " + keyPath, "Successfully finished" })
                    Assert.Contains(line, log.ToString());

                // Clearing the log keeps the first run's lines from satisfying the second run's
                // asserts.
                log.GetStringBuilder().Clear();
                Assert.False(CICD_C.TryUpload_Func(aabPath, "com.evmeno.game", goneKeyPath, out passTime, CICD_C.GoogleTrack.Beta));
                Assert.Contains("Could not find service account json file at path '" + goneKeyPath + "'", log.ToString());
                // This message says automatic analysis of the failure cause failed and the last
                // fastlane stderr lines need checking, so the test expects the failure to be
                // reported without an analysed cause.
                Assert.Contains("업로드 실패 원인 자동 분석 실패) fastlane stderr 마지막 로그 확인 필요", log.ToString());
            }
            finally
            {
                Environment.SetEnvironmentVariable("HOME", oldHome);
                Console.SetOut(oldOut);
                Console.SetError(oldError);
            }
        }
    }
}
