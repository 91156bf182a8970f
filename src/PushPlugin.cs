/*
 * Issues native command 40 with handleSetTag as its callback, which ignores the reply.
 */
using UnityEngine;

internal static class PushPlugin {
    public static void login() {
        ExternalInterface.callExtern(40,new ExternalInterfaceCallback(handleSetTag));
    }
    
    public static void handleSetTag(string msg) {
        
    }
}
