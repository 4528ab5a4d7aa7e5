/* Stand-in for the native entry points of the DWG library and of the Windows kernel that part 018 calls by
   P/Invoke (SteelDwgServices): Mono maps the DLL names to this library (bin/Autodesk.SteelConnectionsDB.dll.config).
   The DWG library's managed layer here is the DWG host API stand-in (stubs/DwgApi), so there is nothing native to
   initialise; the default drawing context is kept; a library is loaded as the system does it. */
#include <dlfcn.h>
#include <stdint.h>

static void *defaultGiContext;

/* acdb24.dll ?acdbInitializeManagedLayer@@YAJXZ: 0 is success. */
int32_t acdbInitializeManagedLayer(void)
{
    return 0;
}

/* acdb24.dll: sets the default drawing context and gives the one set before. */
void *acdbSetDefaultAcGiContext(void *context)
{
    void *previous = defaultGiContext;
    defaultGiContext = context;
    return previous;
}

/* ASRealDWGLoaderMgd.dll: 0 is success. */
int32_t SetupEnvironmentForRevit(void)
{
    return 0;
}

/* Kernel32.dll: a library not found gives NULL, as on the host. */
void *LoadLibrary(const char *fileName)
{
    return dlopen(fileName, RTLD_NOW);
}
