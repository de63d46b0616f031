/* Stand-in for "Docking", the PC launcher's native bridge (a host program that can't be had here).
 * CreateDocking keeps the callback and answers ResponseID_Ready; Request answers ResponseID_Request with the
 * request's id, its data (szInfo2) as the reply's bytes and its name (szInfo1) as the reply's second string. */
#include <stdlib.h>
#include <string.h>

typedef void (*ResponseFunc)(int nRespID, int retCode, int nReqID, int nResponseType,
                             const char *szInfo, unsigned int len, const char *szInfo2);

enum { ResponseID_Ready = 0, ResponseID_Request = 1, ResponseType_String = 0 };

typedef struct {
    ResponseFunc callback;
} Docking;

void *CreateDocking(ResponseFunc callback, const char *szInfo)
{
    Docking *context = malloc(sizeof(Docking));
    context->callback = callback;
    callback(ResponseID_Ready, 0, 0, ResponseType_String, "", 0, szInfo ? szInfo : "");
    return context;
}

/* Returns a 4-byte boolean, as .NET marshals bool by default. */
int Request(void *pContext, int reqID, const char *szInfo1, const char *szInfo2)
{
    Docking *context = pContext;
    const char *data = szInfo2 ? szInfo2 : "";
    if (context == NULL)
        return 0;
    context->callback(ResponseID_Request, 0, reqID, ResponseType_String, data, (unsigned int)strlen(data),
                      szInfo1 ? szInfo1 : "");
    return 1;
}

void DestroyDocking(void *pContext)
{
    free(pContext);
}
