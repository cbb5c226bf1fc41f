/*
 * Stand-in for user32.dll under Mono on Linux: the few window calls the forms make.
 * There is no window manager here, so there is no system menu, capture or caption drag:
 * these calls succeed and do nothing.
 */
#include <stdint.h>

typedef void *HWND;
typedef void *HMENU;
typedef void *HDC;

int SetForegroundWindow(HWND hWnd) { (void)hWnd; return 1; }
int ReleaseCapture(void) { return 1; }
intptr_t SendMessage(HWND hWnd, int msg, int wParam, int lParam) { (void)hWnd; (void)msg; (void)wParam; (void)lParam; return 0; }
HMENU GetSystemMenu(HWND hWnd, int bRevert) { (void)hWnd; (void)bRevert; return 0; }
int GetMenuItemCount(HMENU hMenu) { (void)hMenu; return 0; }
int RemoveMenu(HMENU hMenu, unsigned int uPosition, unsigned int uFlags) { (void)hMenu; (void)uPosition; (void)uFlags; return 0; }
int DrawMenuBar(HWND hWnd) { (void)hWnd; return 1; }
HDC GetWindowDC(HWND hWnd) { (void)hWnd; return 0; }
int ReleaseDC(HWND hWnd, HDC hDC) { (void)hWnd; (void)hDC; return 1; }
