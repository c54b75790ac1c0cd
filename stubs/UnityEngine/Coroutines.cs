// Stand-in for the Unity engine (not Unity's code): what a coroutine can wait for, and the web request that loads files and URLs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour m_owner;
        internal readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
        internal object m_wait;
        internal int m_frame;
        internal float m_until;
        internal bool m_endOfFrame;
        internal int m_eofFrame;
        internal bool m_done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_owner = owner;
            m_stack.Push(routine);
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;

        public WaitForSeconds(float seconds)
        {
            m_Seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public class AsyncOperation : YieldInstruction
    {
        internal float m_progress;
        internal bool m_isDone;

        public float progress
        {
            get { return m_progress; }
        }

        public bool isDone
        {
            get { return m_isDone; }
        }
    }

    // 读取 file:// 与 http(s):// 地址；完成后 isDone 为 true，失败时 error 不为 null
    public class WWW : IDisposable
    {
        static readonly HttpClient s_http = new HttpClient();
        readonly string m_url;
        readonly Task<byte[]> m_task;
        Texture2D m_texture;

        public WWW(string url)
        {
            m_url = url;
            if (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
            {
                m_task = s_http.GetByteArrayAsync(url);
            }
            else
            {
                string path = url.StartsWith("file://", StringComparison.OrdinalIgnoreCase) ? new Uri(url).LocalPath : url;
                m_task = Task.Run(() => File.ReadAllBytes(path));
            }
        }

        public string url
        {
            get { return m_url; }
        }

        public bool isDone
        {
            get { return m_task.IsCompleted; }
        }

        public string error
        {
            get
            {
                if (!m_task.IsCompleted || m_task.Status == TaskStatus.RanToCompletion)
                {
                    return null;
                }
                Exception e = m_task.Exception == null ? null : m_task.Exception.GetBaseException();
                return e == null ? "Aborted" : e.Message;
            }
        }

        public byte[] bytes
        {
            get { return isDone && error == null ? m_task.Result : new byte[0]; }
        }

        public string text
        {
            get { return System.Text.Encoding.UTF8.GetString(bytes); }
        }

        public Texture2D texture
        {
            get
            {
                // The texture is built once and cached here, unlike Unity, whose texture property
                // allocates a new Texture2D on every call.
                if (m_texture == null)
                {
                    m_texture = new Texture2D(2, 2);
                    m_texture.LoadImage(bytes);
                }
                return m_texture;
            }
        }

        /// <summary>
        /// Dispose does nothing in this stub. In Unity it aborts a download still in progress.
        /// </summary>
        public void Dispose()
        {
        }

        public static string EscapeURL(string s, System.Text.Encoding e)
        {
            return System.Web.HttpUtility.UrlEncode(s, e);
        }

        public static string UnEscapeURL(string s, System.Text.Encoding e)
        {
            return System.Web.HttpUtility.UrlDecode(s, e);
        }
    }
}
