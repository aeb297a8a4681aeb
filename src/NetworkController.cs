/*
 * Fetches the application configuration over HTTP at start, retrying until a request succeeds, and
 * saves it as a string through SaverLoader. If nothing succeeds within timeOut seconds, UpdateMe
 * builds the configuration from the saved string instead. The coroutine and UpdateMe share
 * finishedCheck, and whichever sets it first decides the result.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class NetworkController : Singleton<NetworkController>
{
    public bool finishedCheck;
	public ApplicationConfiguration configuration;
	string url = "http://racing-config.example/go/14";
	public float timeOut = 5;
	
	public override void  StartMe ()
	{
        configuration = new ApplicationConfiguration();
        finishedCheck = false;
        // Resetting to 5 here overrides any value set in the inspector.
        timeOut = 5;
		StartCoroutine(getData());
    }
	
	IEnumerator getData(){
		while(!finishedCheck){
			WWW www = new WWW(url);
			yield return www;
	
			// finishedCheck is checked again because the timeout may have fired while the request
			// was in flight, and a late response is then ignored.
			if(!finishedCheck && www.error == null)
			{
                configuration.SetValuesFromJsonString(www.text);   // this is the json format
                finishedCheck = true;
                Singleton<SaverLoader>.Instance.Configuration = configuration.ToString();
            } else {
				Debug.Log(www.error);
			}
			// Each retry makes a new request, so the finished one is released.
			www.Dispose();
        }
		
	}

    public override void UpdateMe()
    {
		// Counts down every frame. Once time runs out, the fallback runs a single time and also
		// ends the coroutine's loop after its current request.
		if(timeOut > 0){
			timeOut -= Time.deltaTime;	
		}
		else if(!finishedCheck)
		{
			finishedCheck = true;
            configuration = new ApplicationConfiguration(Singleton<SaverLoader>.Instance.Configuration);
		}

        
    }

	public override void RenderMe(float sizefactor)
	{
		
	}
}
