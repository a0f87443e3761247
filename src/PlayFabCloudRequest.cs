using System;
using PlayFab;
using PlayFab.ClientModels;
using PlayFab.Json;

/// <summary>
/// A call to one of the title's server functions; the callback gets the function's answer, or the failed answer
/// given here when the call itself fails.
/// </summary>
public class PlayFabCloudRequest<T>
{
    private readonly string functionName;
    private readonly object parameter;
    private readonly T failed;

    public PlayFabCloudRequest(string functionName, object parameter, T failed)
    {
        this.functionName = functionName;
        this.parameter = parameter;
        this.failed = failed;
    }

    public void Call(Action<T> callback)
    {
        var request = new ExecuteCloudScriptRequest { FunctionName = functionName, FunctionParameter = parameter };
        PlayFabClientAPI.ExecuteCloudScript(request,
            result => callback(Received(PlayFabSimpleJson.DeserializeObject<T>(PlayFabSimpleJson.SerializeObject(result.FunctionResult)))),
            error =>
            {
                PlayFabCalls.OnPlayFabCallbackError(error);
                callback(failed);
            });
    }

    /// <summary>
    /// What the game takes from the function's answer before the callback gets it.
    /// </summary>
    protected virtual T Received(T response)
    {
        return response;
    }
}
