/*
 * Sends a text message to a chat webhook as a JSON POST that runs in a coroutine, so every public
 * call returns at once and the caller gets no result back. SendMsgToDiscordPost_Func adds a thread
 * id to the URL and hands off to SendMessage_Func. SendMessage_Func starts PostToDiscord_Cor
 * through Coroutine_C. The coroutine builds the JSON body for the chosen platform, encodes it as
 * UTF-8, sends it and waits for the request to finish.
 */
using System;
using System.Collections;
using System.Text;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Networking;

namespace Evmeno {
    public static class API_C {
        public enum PlatformType {
            None,
            Discord,
            Slack
        }

        public static void SendMsgToDiscordPost_Func(string _webhookUrl, string _postID, string _msgStr, bool _isLog = true) {
            // The thread_id parameter is joined with "&" when the URL already has a query string
            // and with "?" otherwise. For example, "…/hook" with post "123" becomes
            // "…/hook?thread_id=123".
            string postUrl = _webhookUrl + (_webhookUrl.Contains("?") ? "&" : "?") + "thread_id=" + _postID;
            SendMessage_Func(PlatformType.Discord, postUrl, _msgStr, _isLog);
        }

        /// <param name="_webhookUrl">ex) discord webhook url"</param>
        public static void SendMessage_Func(PlatformType _platformType, string _webhookUrl, string _msgStr, bool _isLog = true) {
            Coroutine_C.StartCoroutine_Func(PostToDiscord_Cor(_platformType, _webhookUrl, _msgStr, _isLog));
        }

        private static IEnumerator PostToDiscord_Cor(PlatformType _platformType, string _webhookUrl, string _msgStr, bool _isLog = true) {
            string jsonMsg = null;
            // A null, empty or whitespace message is replaced with "Empty", so the request body
            // always carries some text.
            if (Evmeno_Library.IsNullOrWhiteSpace_Func(_msgStr)) {
                _msgStr = "Empty";
            }

            // Discord webhooks read the message from a "content" field and Slack webhooks from a
            // "text" field.
            if (PlatformType.Discord == _platformType) {
                jsonMsg = JsonConvert.SerializeObject(new { content = _msgStr });
            }
            else if (PlatformType.Slack == _platformType) {
                jsonMsg = JsonConvert.SerializeObject(new { text = _msgStr });
            }
            else {
                // PlatformType.None, or any other value, ends the coroutine without sending
                // anything.
                yield break;
            }

            byte[] jsonToSend = new UTF8Encoding().GetBytes(jsonMsg);

            // The using block disposes the request only after the yield below resumes, so the
            // request stays alive for the whole send.
            using (UnityWebRequest _request = new UnityWebRequest(_webhookUrl, "POST")) {
                _request.uploadHandler = new UploadHandlerRaw(jsonToSend);
                _request.downloadHandler = new DownloadHandlerBuffer();
                _request.SetRequestHeader("Content-Type", "application/json");

                yield return _request.SendWebRequest();

                if (_isLog) {
                    switch (_request.result) {
                        case UnityWebRequest.Result.InProgress:
                            break;
                        case UnityWebRequest.Result.ProtocolError:
                            break;
                        case UnityWebRequest.Result.ConnectionError:
                            break;
                        case UnityWebRequest.Result.DataProcessingError:
                            break;
                        case UnityWebRequest.Result.Success:
                            break;
                    }
                }
            }


            yield break;
        }
    }
}
