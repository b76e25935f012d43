/*
 * Stand-in for Talmevel.Native.Media, the native composition engine of 027 (a GStreamer-based renderer, media
 * discoverer, device lister and logger, not in the tree). The engine is not rebuilt: each of its 24 cdecl entry points
 * is here, and each reports that the engine is not available (PanErr NotAvailable) or, for calls on a job, string or
 * byte-array handle, that the handle is not valid (no handle is ever issued). The managed code turns these codes into
 * its own "engine unavailable" errors. Built by Talmevel.csproj with the machine's C compiler.
 */
#include <stdint.h>

enum PanErr { PanErrOk = 0, PanErrInvalidHandle = 4, PanErrNotAvailable = 5 };

#define OUT_ZERO(p) do { if (p) *(p) = 0; } while (0)

/* Jobs: composition (job XML), HLS remux and WebRTC session (job JSON). */
int JobStartComposition(uint64_t *jobHandle, const char *xml) { (void)xml; OUT_ZERO(jobHandle); return PanErrNotAvailable; }
int JobStartHlsRemux(uint64_t *jobHandle, const char *json) { (void)json; OUT_ZERO(jobHandle); return PanErrNotAvailable; }
int JobStartWebRtcSession(uint64_t *jobHandle, const char *json) { (void)json; OUT_ZERO(jobHandle); return PanErrNotAvailable; }

int JobCheckState(int32_t *state, int64_t *position, int64_t *duration, uint64_t jobHandle)
{
    (void)jobHandle; OUT_ZERO(state); OUT_ZERO(position); OUT_ZERO(duration);
    return PanErrInvalidHandle;
}
int JobWait(uint64_t jobHandle, uint32_t maxSeconds) { (void)jobHandle; (void)maxSeconds; return PanErrInvalidHandle; }
int JobStop(uint64_t jobHandle) { (void)jobHandle; return PanErrInvalidHandle; }
int JobNotify(uint64_t jobHandle, const char *notification) { (void)jobHandle; (void)notification; return PanErrInvalidHandle; }
int JobGetNextMessageLength(int64_t *size, uint64_t jobHandle) { (void)jobHandle; OUT_ZERO(size); return PanErrInvalidHandle; }
int JobGetNextMessage(uint8_t *bytes, int64_t size, uint64_t jobHandle) { (void)bytes; (void)size; (void)jobHandle; return PanErrInvalidHandle; }
int JobGetOutputLength(int64_t *size, uint64_t jobHandle) { (void)jobHandle; OUT_ZERO(size); return PanErrInvalidHandle; }
int JobGetOutput(uint8_t *bytes, int64_t size, uint64_t jobHandle) { (void)bytes; (void)size; (void)jobHandle; return PanErrInvalidHandle; }
int JobGetErrorLength(int64_t *size, uint64_t jobHandle) { (void)jobHandle; OUT_ZERO(size); return PanErrInvalidHandle; }
int JobGetError(uint8_t *bytes, int64_t size, uint64_t jobHandle) { (void)bytes; (void)size; (void)jobHandle; return PanErrInvalidHandle; }
int JobDispose(uint64_t jobHandle) { (void)jobHandle; return PanErrInvalidHandle; }
/* The number of jobs disposed. */
int JobDisposeAll(void) { return 0; }

/* Media discovery: a byte array of JSON, read with GetBytes and freed with FreeBytes. */
int Discover(uint64_t *byteArrayKey, int32_t *byteArraySize, const char *filename, int32_t secondsAllowed)
{
    (void)filename; (void)secondsAllowed; OUT_ZERO(byteArrayKey); OUT_ZERO(byteArraySize);
    return PanErrNotAvailable;
}
int GetBytes(uint8_t *bytes, uint64_t byteArrayKey, int32_t byteArraySize) { (void)bytes; (void)byteArrayKey; (void)byteArraySize; return PanErrInvalidHandle; }
int FreeBytes(uint64_t byteArrayKey) { (void)byteArrayKey; return PanErrInvalidHandle; }

/* Capture devices: a string handle to the JSON listing, read with StringGet and released with StringRelease. */
int DeviceList(uint64_t *stringHandle, uint64_t *sizeOfBytes, const char *filterClasses, const char *filterCaps)
{
    (void)filterClasses; (void)filterCaps; OUT_ZERO(stringHandle); OUT_ZERO(sizeOfBytes);
    return PanErrNotAvailable;
}
int StringGet(uint8_t *bytes, uint64_t sizeOfBytes, uint64_t stringHandle) { (void)bytes; (void)sizeOfBytes; (void)stringHandle; return PanErrInvalidHandle; }
int StringRelease(uint64_t stringHandle) { (void)stringHandle; return PanErrInvalidHandle; }
/* The number of strings released. */
uint64_t StringReleaseAll(void) { return 0; }

/* The engine's logger. */
int LoggerInitialize(const char *json) { (void)json; return PanErrNotAvailable; }
int LoggerLog(int32_t level, const char *message, const char *file, int32_t line) { (void)level; (void)message; (void)file; (void)line; return PanErrNotAvailable; }
