/*
 * Types for media playback: an error code, interfaces for media info, for driving update and
 * render and for supplying textures, plus platform and stereo-packing enums. Platform.Count equals
 * 7, one past the last real platform value, with Unknown set apart at 100.
 */
using UnityEngine;

namespace RenderHeads.Media.AVProVideo
{
	public enum ErrorCode {
		None = 0,
		LoadFailed = 100,
	}

	public interface IMediaInfo {
		float GetDurationMs();
		int GetVideoWidth();
		int GetVideoHeight();
		float GetVideoPlaybackRate();
		bool HasVideo();
		bool HasAudio();
	}

	public interface IMediaPlayer {
		void Update();
		void Render();
	}

	public interface IMediaProducer {
		Texture GetTexture();
		int GetTextureFrameCount();
		bool RequiresVerticalFlip();
	}

	public enum Platform {
		Windows = 0,
		MacOSX = 1,
		iOS = 2,
		tvOS = 3,
		Android = 4,
		WindowsPhone = 5,
		WindowsUWP = 6,
		Count = 7,
		Unknown = 100,
	}

	public enum StereoPacking {
		None = 0,
		TopBottom = 1,
		LeftRight = 2,
	}
}
