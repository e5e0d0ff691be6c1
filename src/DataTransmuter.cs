/*
 * Turns nested dictionaries into MessagePack bytes and Base64 text and back again. An
 * Encrypt/Decrypt pair also reverses the byte order and swaps characters between two key strings.
 * The Compress helpers walk Dictionary<string, object> and ArrayList trees into MessagePackObject
 * values, and the Decompress helpers rebuild the same shapes, so every public entry point shares
 * them. The two keys are static and shared by all callers; text made under one key pair decodes
 * correctly only under the same pair. GetLogString renders a dictionary as JSON-like text for
 * logging.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using MsgPack;
using MsgPack.Serialization;

public class CheatSyncID
    {
        public const string _CS_MSG_SYNC_ID_ = "cs_msg";
        public const string _CHARACTER_EXP_SYNC_ID_ = "character_exp";
        public const string _ITEM_ADD_SYNC_ID_ = "item_add";
        public const string _KICK_ERROR_NOTICE_ID_ = "kick_notice";
        public const string _PROPERTY_CHANGE_SYNC_ID_ = "property_change";
        public const string _SCENE_HOME_ID_ = "scene_home";
        public const string _OPEN_PHONE_CHANNEL_ = "open_channel";
    }
public class DataTransmuter
    {
        public const string DefaultAKey = "YOUR_A_KEY";
        public const string DefaultBKey = "YOUR_B_KEY";

        /// <summary>
        /// Character sets used by Replace: Encrypt maps A to B and Decrypt maps B back to A. For
        /// the round trip to hold, the two keys need equal length and neither may repeat a
        /// character.
        /// </summary>
        private static string _AKey = DefaultAKey;
        private static string _BKey = DefaultBKey;

        /// <summary>
        /// Holds the most recent Encrypt outputs, shared by every caller.
        /// </summary>
        private static List<string> _EncryptLogs = new List<string>();

        public static void SetAKey(string key)
        {
            _AKey = key;
        }

        public static void SetBKey(string key)
        {
            _BKey = key;
        }

        /// <summary>
        /// True only when the given string equals the A key currently set, using ordinal string
        /// equality.
        /// </summary>
        public static bool KeyAutho(string aKey)
        {
            return aKey == _AKey;
        }

        /**
         * 해독 및 역해독 메서드
         * **/
        public static string Encrypt(Dictionary<string, object> input)
        {
            // Convert the caller's tree to MessagePack form first; nested dictionaries and
            // ArrayLists are converted recursively through CompressMessagePackObject.
            MessagePackObjectDictionary mpDic = new MessagePackObjectDictionary();
            CompressDictionaryLoop(ref mpDic, input);

            var serializer = MessagePackSerializer.Get<MessagePackObjectDictionary>();
            var data = serializer.PackSingleObject(mpDic);

            // Decrypt reverses the bytes again before unpacking, so this reversal must stay
            // between packing and Base64 encoding.
            Array.Reverse(data);

            var encryptString = Convert.ToBase64String(data);
            // Substitution runs on the Base64 text, so only characters found in the A key change;
            // others, such as '=', pass through unless the key contains them.
            encryptString = Replace(encryptString, _AKey, _BKey);

            // 암호화 로그는 마지막 4개 기록용
            if (_EncryptLogs.Count > 3) {
                _EncryptLogs.RemoveAt(0);
            }
            _EncryptLogs.Add(encryptString);

            return encryptString;
        }

        public static Dictionary<string, object> Decrypt(string input)
        {
            try
            {
                // Undo the Encrypt steps in reverse order: swap B back to A, decode the Base64,
                // reverse the bytes, then unpack.
                var replaceString = Replace(input, _BKey, _AKey);
                var bytes = Convert.FromBase64String(replaceString);

                Array.Reverse(bytes);

                var res = Unpacking.UnpackObject(bytes);
                var mpDic = res.Value.AsDictionary();

                Dictionary<string, object> dic = new Dictionary<string, object>();
                DecompressDictionaryLoop(ref dic, mpDic);

                return dic;
            }
            catch (Exception)
            {
                // Any failure yields an empty dictionary, so callers cannot tell bad input from an
                // empty message. Failures include text that is not valid Base64, bytes that are
                // not a MessagePack map, and two keys with the same text.
                return new Dictionary<string, object>();
            }
        }
        /**
        * 해독 및 역해독 메서드 -- 끝
        * */

        /**
         * 직렬화 및 역직렬화 메서드
         * **/
        public static string Serialize(Dictionary<string, object> input)
        {
            // Same packing as Encrypt but without the byte reversal and character swap. The output
            // is plain Base64 MessagePack, which Decrypt cannot read.
            MessagePackObjectDictionary mpDic = new MessagePackObjectDictionary();
            CompressDictionaryLoop(ref mpDic, input);

            var serializer = MessagePackSerializer.Get<MessagePackObjectDictionary>();
            var data = serializer.PackSingleObject(mpDic);

            return Convert.ToBase64String(data);
        }

        public static Dictionary<string, object> Deserialize(string input)
        {
            try
            {
                // Expects plain Base64 as produced by Serialize; as in Decrypt, any failure
                // returns an empty dictionary.
                var bytes = Convert.FromBase64String(input);

                var res = Unpacking.UnpackObject(bytes);
                
                var mpDic = res.Value.AsDictionary();

                Dictionary<string, object> dic = new Dictionary<string, object>();
                DecompressDictionaryLoop(ref dic, mpDic);

                return dic;
            }
            catch (Exception)
            {
                return new Dictionary<string, object>();
            }
        }
        /**
        * 직렬화 및 역직렬화 메서드 -- 끝
        * */

        /**
         * 데이터 로그 출력용 메서드
         * **/
        public static string GetLogString(Dictionary<string, object> input)
        {
            StringBuilder builder = new StringBuilder();

            builder.Append("{");
            var iter = input.GetEnumerator();

            // Each entry is written as "key":value followed by ", ". Strings are quoted, nested
            // dictionaries and ArrayLists go to the helpers below, and anything else uses its
            // default text.
            while (iter.MoveNext())
            {
                builder.Append("\"");
                builder.Append(iter.Current.Key);
                builder.Append("\"");

                builder.Append(":");

                if (iter.Current.Value is string)
                {
                    builder.Append("\"");
                    builder.Append(iter.Current.Value);
                    builder.Append("\"");
                }
                else if (iter.Current.Value is Dictionary<string, object>)
                {
                    GetLogStringDictionary(builder, iter.Current.Value as Dictionary<string, object>);
                }
                else if (iter.Current.Value is ArrayList)
                {
                    GetLogStringArrayList(builder, iter.Current.Value as ArrayList);
                }
                else
                {
                    builder.Append(iter.Current.Value);
                }
                
                builder.Append(", ");
            }

            // Trim the last ", " only when an entry was written; {"a":1, becomes {"a":1} after the
            // closing brace, and empty input gives just {}.
            if (input.Count > 0)
            {
                builder.Remove(builder.Length - 2, 2);
            }
            builder.Append("}");

            return builder.ToString();
        }

        private static void GetLogStringArrayList(StringBuilder builder, ArrayList arrList)
        {
            builder.Append("[");

            if (arrList.Count > 0)
            {
                for (int i = 0; i<arrList.Count; i++)
                {
                    // Nested ArrayLists recurse. Every other element, including strings and
                    // dictionaries, is appended as its default text with no quotes.
                    if(arrList[i] is ArrayList)
                    {
                        GetLogStringArrayList(builder, arrList[i] as ArrayList);
                        builder.Append(", ");
                    }
                    else
                    {
                        builder.Append(arrList[i]);
                        builder.Append(", ");
                    }
                }

                builder.Remove(builder.Length - 2, 2);
            }

            builder.Append("]");
        }

        private static void GetLogStringDictionary(StringBuilder builder, Dictionary<string, object> dic)
        {
            builder.Append("{");

            if (dic.Count > 0)
            {
                var iterDic = dic.GetEnumerator();

                while (iterDic.MoveNext())
                {
                    // A nested dictionary value is written as its own braces without its key.
                    // Other values are written as "key":value with no quotes around strings.
                    if(iterDic.Current.Value is Dictionary<string, object>)
                    {
                        GetLogStringDictionary(builder, iterDic.Current.Value as Dictionary<string, object>);
                        builder.Append(", ");

                        continue;
                    }

                    builder.Append("\"");
                    builder.Append(iterDic.Current.Key);
                    builder.Append("\":");
                    builder.Append(iterDic.Current.Value);
                    builder.Append(", ");
                }

                // Trim the trailing separator; the Count check leaves an empty dictionary as {}.
                builder.Remove(builder.Length - 2, 2);
            }

            builder.Append("}");
        }

        /**
         * 데이터 로그 출력용 메서드
         * **/

        public static object DecompressMessagePackObject(MessagePackObject mpObj)
        {
            // Scalars are returned as the plain .NET values from ToObject. Arrays and maps are
            // then replaced by an ArrayList or a Dictionary<string, object> built from their
            // children.
            var value = mpObj.ToObject();

            if (mpObj.IsArray)
            {
                ArrayList arrList = new ArrayList();
                DecompressArrayLoop(ref arrList, value);

                value = arrList;
            }
            else if (mpObj.IsMap)
            {
                Dictionary<string, object> dic = new Dictionary<string, object>();
                DecompressDictionaryLoop(ref dic, mpObj.AsDictionary());

                value = dic;
            }

            return value;
        }

        private static void DecompressDictionaryLoop(ref Dictionary<string, object> dic, MessagePackObjectDictionary value)
        {
            var mpEnum = value.GetEnumerator();

            while (mpEnum.MoveNext())
            {
                // Map keys of any MessagePack type become their ToString text. Add throws if two
                // keys share the same text, and Decrypt and Deserialize turn that into an empty
                // result.
                dic.Add(mpEnum.Current.Key.ToString(), DecompressMessagePackObject(mpEnum.Current.Value));
            }
        }

        private static void DecompressArrayLoop(ref ArrayList arrList, object value)
        {
            // Relies on ToObject having produced a MessagePackObject[] for an array value.
            var arr = value as MessagePackObject[];

            for (int i = 0; i < arr.Length; i++)
            {
                arrList.Add(DecompressMessagePackObject(arr[i]));
            }
        }

        public static MessagePackObject CompressMessagePackObject(object obj)
        {
            // Only ArrayList and Dictionary<string, object> are walked recursively. Any other
            // value, including other list or dictionary types, goes straight to
            // MessagePackObject.FromObject.
            if (obj is ArrayList)
            {
                // The target array is sized from the list count, so CompressArrayLoop can fill it
                // by index.
                MessagePackObject[] arr = new MessagePackObject[(obj as ArrayList).Count];
                CompressArrayLoop(ref arr, obj);

                return MessagePackObject.FromObject(arr);
            }

            if (obj is Dictionary<string, object>)
            {
                MessagePackObjectDictionary dic = new MessagePackObjectDictionary();
                CompressDictionaryLoop(ref dic, obj as Dictionary<string, object>);

                return MessagePackObject.FromObject(dic);
            }

            return MessagePackObject.FromObject(obj);
        }

        private static void CompressDictionaryLoop(ref MessagePackObjectDictionary dic, Dictionary<string, object> value)
        {
            Dictionary<string, object>.Enumerator iter = (value as Dictionary<string, object>).GetEnumerator();

            while (iter.MoveNext())
            {
                dic.Add(iter.Current.Key, CompressMessagePackObject(iter.Current.Value));
            }
        }

        private static void CompressArrayLoop(ref MessagePackObject[] arr, object value)
        {
            ArrayList arrList = value as ArrayList;

            for (int i = 0, cnt = arrList.Count; i < cnt; i++)
            {
                arr[i] = CompressMessagePackObject(arrList[i]);
            }
        }

        /**
         * Replace 메서드를 커스텀하게 구성한다.
         * **/
        public static string Replace(string str, string from, string to)
        {
            StringBuilder sb = null;

            // Each character found in from at index i is replaced by the character at index i in
            // to. With from "ab" and to "xy", "bad" becomes "yxd"; if from repeats a character,
            // IndexOf uses the first match.
            for (int i = 0, cnt = str.Length; i < cnt; i++)
            {
                var c = str[i];
                var idx = from.IndexOf(c);

                if (idx >= 0)
                {
                    c = to[idx];

                    // The builder is created only at the first replaced character, copying the
                    // unchanged prefix. A string with no matches is therefore returned as the same
                    // instance, with no allocation.
                    if (sb == null)
                    {
                        sb = new StringBuilder(cnt);
                        sb.Append(str, 0, i);
                    }
                }

                if (sb != null)
                {
                    sb.Append(c);
                }
            }

            return sb != null ? sb.ToString() : str;
        }
    }
