/*
 * Stand-in for the Windows user32 library, built as libuser32.so (Mono loads it for DllImport("user32.dll")):
 * the window calls of part 035's NativeMethods. No windows exist here, so every handle is one Windows
 * doesn't know and each call fails as it fails there on such a handle.
 */
#include <stdint.h>

/* SetParent: the previous parent, NULL on failure. */
void *SetParent(void *hWndChild, void *hWndNewParent)
{
    return 0;
}

/* ShowWindow: whether the window was visible before. */
int ShowWindow(void *hWnd, int nCmdShow)
{
    return 0;
}

/* SetWindowLongA: the previous value, 0 on failure. */
int32_t SetWindowLongA(void *hWnd, int nIndex, int32_t dwNewLong)
{
    return 0;
}
