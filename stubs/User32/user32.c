/*
 * Stand-in for user32.dll's SetParent, which the coordinator calls through DllImport: on this
 * machine Windows Forms runs under Mono on X11, so the child's window is moved under the parent's
 * X11 window. Mono looks for it as libuser32.so beside the coordinator.
 *
 * Under Mono a control's handle is its client window, whose parent is the control's whole window:
 * the whole window is what moves under the new parent, and is then mapped there.
 */
#include <X11/Xlib.h>

static Window parent_of(Display *display, Window window)
{
    Window root, parent, *children;
    unsigned int count;
    if (!XQueryTree(display, window, &root, &parent, &children, &count))
        return 0;
    if (children)
        XFree(children);
    return parent;
}

/* Returns the window's former parent, as SetParent does. */
void *SetParent(void *child, void *new_parent)
{
    Display *display = XOpenDisplay(NULL);
    if (!display)
        return 0;
    Window whole = parent_of(display, (Window)child);
    Window former = parent_of(display, whole);
    XReparentWindow(display, whole, (Window)new_parent, 0, 0);
    XMapWindow(display, whole);
    XSync(display, False);
    XCloseDisplay(display);
    return (void *)former;
}
