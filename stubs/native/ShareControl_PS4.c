/* Stand-in for the PS4 ShareControl_PS4 native library (plain: keeps init/enabled state, no console). */
#include <stdint.h>
#include <string.h>

#define EXPORT __attribute__((visibility("default")))
#define ERR_NOT_INITIALIZED ((int32_t)0x80020001)
#define ERR_INVALID_ARG ((int32_t)0x80020002)
#define ERR_BUSY ((int32_t)0x80020003)

static int live_init, live_enabled = 1;
static int shot_init, shot_enabled = 1;
static char shot_path[1024];
static int play_init, play_mode;
static int video_init, video_recording;
static unsigned video_frames;

EXPORT int32_t InitializeLiveStreamingLibrary(void) { live_init = 1; return 0; }
EXPORT int32_t EnableStreaming(void) { if (!live_init) return ERR_NOT_INITIALIZED; live_enabled = 1; return 0; }
EXPORT int32_t DisableStreaming(void) { if (!live_init) return ERR_NOT_INITIALIZED; live_enabled = 0; return 0; }

EXPORT int32_t InitializeScreenShotLibrary(const char *imgPath)
{
    if (imgPath == NULL || imgPath[0] == 0 || strlen(imgPath) >= sizeof shot_path) return ERR_INVALID_ARG;
    strcpy(shot_path, imgPath);
    shot_init = 1;
    return 0;
}
EXPORT int32_t EnableScreenShot(void) { if (!shot_init) return ERR_NOT_INITIALIZED; shot_enabled = 1; return 0; }
EXPORT int32_t DisableScreenShot(void) { if (!shot_init) return ERR_NOT_INITIALIZED; shot_enabled = 0; return 0; }

EXPORT int32_t InitializeSharePlayLibrary(void) { play_init = 1; return 0; }
EXPORT int32_t SetSharePlayProhibitionMode(int mode)
{
    if (!play_init) return ERR_NOT_INITIALIZED;
    if (mode < 0 || mode > 2) return ERR_INVALID_ARG;
    play_mode = mode;
    return 0;
}

EXPORT int32_t InitializeVideoRecording(void) { video_init = 1; return 0; }
EXPORT int32_t StartVideoRecording(void)
{
    if (!video_init) return ERR_NOT_INITIALIZED;
    if (video_recording) return ERR_BUSY;
    video_recording = 1;
    video_frames = 0;
    return 0;
}
EXPORT int32_t StopVideoRecording(void)
{
    if (!video_recording) return ERR_NOT_INITIALIZED;
    video_recording = 0;
    return 0;
}
EXPORT int32_t Update(void) { if (video_recording) video_frames++; return 0; }
EXPORT int32_t OhMyGoodness(void) { return (int32_t)video_frames; }
