/* Stand-in for Windows user32.dll window calls (plain: one fake window keeping its per-index longs and placement). */
#include <stdint.h>

#define EXPORT __attribute__((visibility("default")))
#define FAKE_HWND ((intptr_t)0x10001)
#define SLOTS 16

static int32_t keys[SLOTS], vals[SLOTS];
static int used;
static int32_t pos_x, pos_y, pos_w, pos_h, pos_after;

static int32_t *slot(int32_t index, int create)
{
    for (int i = 0; i < used; i++) if (keys[i] == index) return &vals[i];
    if (!create || used == SLOTS) return 0;
    keys[used] = index;
    vals[used] = 0;
    return &vals[used++];
}

EXPORT intptr_t FindWindow(const char *className, const char *windowName)
{
    return ((windowName && windowName[0]) || (className && className[0])) ? FAKE_HWND : 0;
}

EXPORT int32_t GetWindowLong(intptr_t hWnd, int32_t nIndex)
{
    int32_t *v = hWnd == FAKE_HWND ? slot(nIndex, 0) : 0;
    return v ? *v : 0;
}

EXPORT int32_t SetWindowLong(intptr_t hWnd, int32_t nIndex, int32_t dwNewLong)
{
    int32_t *v = hWnd == FAKE_HWND ? slot(nIndex, 1) : 0;
    if (!v) return 0;
    int32_t old = *v;
    *v = dwNewLong;
    return old;
}

EXPORT int32_t SetWindowPos(intptr_t hWnd, int32_t hWndInsertAfter, int32_t x, int32_t y, int32_t cx, int32_t cy, int32_t wFlags)
{
    if (hWnd != FAKE_HWND) return 0;
    pos_after = hWndInsertAfter;
    if (!(wFlags & 2)) { pos_x = x; pos_y = y; }
    if (!(wFlags & 1)) { pos_w = cx; pos_h = cy; }
    return 1;
}
