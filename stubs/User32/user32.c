/*
 * Stand-in for user32.dll's SetParent, which the coordinator calls through DllImport: on this
 * machine Windows Forms runs under Mono, so the call goes to Mono's own Windows Forms driver,
 * System.Windows.Forms.XplatUI.SetParent, which moves the child's window under the parent's and
 * keeps its place there. Mono looks for it as libuser32.so beside the coordinator; the Mono
 * functions below are those of the running mono.
 */
#include <mono/metadata/class.h>
#include <mono/metadata/image.h>
#include <mono/metadata/object.h>

/* Returns what the driver returns, as SetParent returns the former parent. */
void *SetParent(void *child, void *new_parent)
{
    MonoImage *forms = mono_image_loaded("System.Windows.Forms");
    if (!forms)
        return 0;
    MonoClass *xplatui = mono_class_from_name(forms, "System.Windows.Forms", "XplatUI");
    MonoMethod *set_parent = xplatui ? mono_class_get_method_from_name(xplatui, "SetParent", 2) : 0;
    if (!set_parent)
        return 0;
    void *args[] = { &child, &new_parent };
    MonoObject *former = mono_runtime_invoke(set_parent, 0, args, 0);
    return former ? *(void **)mono_object_unbox(former) : 0;
}
