/*
 * Wraps the native recording bridge as one persistent object. Callers start, pause, resume and
 * stop screen capture, then open the post screen. The bridge reports the post view's dismissal
 * back to this object by name, and the object hands it to the callback given with that post.
 */
using Kayac.Lobi.SDK;
using System;
using UnityEngine;

namespace Daltavik.VideoRecording
{
    public class VideoRecording : SingletonMonoBehavibour<VideoRecording>
    {
        /// <summary>
        /// Holds the callback from the most recent PresentLobiPost; each later post replaces it.
        /// </summary>
        System.Action<PostStatus> callback = null;

        public enum PostStatus
        {
            Cancel,
            Success,
        }

        void Awake()
        {
            // Kept across scene loads so that the dismissal registration made in Start stays bound
            // to a live object.
            GameObject.DontDestroyOnLoad(gameObject);
        }

        // Use this for initialization
        void Start()
        {
            // Registers this GameObject's name and the handler's method name as strings, so
            // renaming either one stops the dismissal from being delivered.
            LobiRecBridge.RegisterDismissingPostVideoViewNotification(name, "DismissingPostVideoViewCallback");
        }

        public void StartRecording()
        {
            LobiRecBridge.SetMicEnable(false);
            LobiRecBridge.SetCapturePerFrame(3);
            LobiRecBridge.StartCapturing();
        }

        public void PauseRecording()
        {
            LobiRecBridge.PauseCapturing();
        }

        public void ResumeRecording()
        {
            LobiRecBridge.ResumeCapturing();
        }

        public void StopRecoding()
        {
            LobiRecBridge.StopCapturing();
        }

        public void PresentLobiPost(string title, string description, long time, Difficulty difficulty, int stage, System.Action<PostStatus> callback)
        {
            this.callback = callback;
            // The tag joins difficulty and stage: a difficulty whose text is Hard and stage 3 give
            // HardStage3.
            LobiRecBridge.PresentLobiPost(title, description, time, string.Format("{0}Stage{1}", difficulty.ToString(), stage));
        }

        public void PresentVideoList()
        {
            LobiRecBridge.PresentLobiPlay();
        }

        public bool IsSupported()
        {
            return LobiRecBridge.IsSupported();
        }

        public bool IsCapturing()
        {
            return LobiRecBridge.IsCapturing();
        }

        void DismissingPostVideoViewCallback(string message)
        {
            if (callback != null)
            {
                callback(PostStatus.Success);
            }
        }
    }
}
