/*
 * VideoPlayer extensions for direct-mode audio: one sets the mute flag on every enabled track
 * among controlledAudioTrackCount, and the other reports whether all enabled tracks are muted.
 */
using UnityEngine;
using UnityEngine.Video;
using System;

public static class VideoPlayerAudioExtensions
{
    // 设置所有直接模式音频通道的静音状态
    public static void SetAllDirectAudioMute(this VideoPlayer videoPlayer, bool isMute)
    {
        ushort trackCount = videoPlayer.controlledAudioTrackCount;
        for (ushort trackIndex = 0; trackIndex < trackCount; trackIndex++)
        {
            if (videoPlayer.IsAudioTrackEnabled(trackIndex))
            {
                videoPlayer.SetDirectAudioMute(trackIndex, isMute);
            }
        }
    }

    // 检查所有直接模式音频通道是否都已静音
    static bool IsAllDirectAudioMute(this VideoPlayer videoPlayer)
    {
        ushort trackCount = videoPlayer.controlledAudioTrackCount;
        for (ushort trackIndex = 0; trackIndex < trackCount; trackIndex++)
        {
            // A failing query is logged and that track is skipped, so it counts as muted; with no
            // tracks the method returns true.
            try
            {
                if (videoPlayer.IsAudioTrackEnabled(trackIndex) &&
                    !videoPlayer.GetDirectAudioMute(trackIndex))
                {
                    return false; // 有音轨未静音则返回 false
                }
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
        return true; // 所有已启用音轨均已静音
    }
}
