using UnityEngine;

public class VerifyInternetConnection : MonoBehaviour
{
	public bool verifyInternet = false;
	/// <summary>
	/// Not read by the shown code; carrier data counts as connected in Iniciar.
	/// </summary>
	const bool allowCarrierDataNetwork = false;
	const string pingAddress = "8.8.8.8"; // Google Public DNS server
	const float waitingTime = 2.0f;

	Ping ping;
	float pingStartTime;

	// Awake is the first function to run
	public void Awake(){
		// Runs once in Awake so the flag is correct before the first Update.
		Iniciar();
	}

	// This function create a new gameObject to check if the game has connection to internet
	public static VerifyInternetConnection Create()
	{
		GameObject GO_VerifyInternet = new GameObject();
		GO_VerifyInternet.name = "VerifyInternet";
		VerifyInternetConnection scriptVerifyInternet = GO_VerifyInternet.AddComponent<VerifyInternetConnection>();

		return scriptVerifyInternet;
	}
		
	// Update is called once per frame
	public void Update()
	{
		// Checks again every frame, so the flag follows changes in reachability.
		Iniciar();

		if(ping != null)
		{
			if(ping.isDone)
				InternetAvailable();
			else 
				InternetIsNotAvailable();
		}
	}

	// This function checks if the phone is connected to internet
	public void Iniciar(){
		bool connectionAvailable;
		// Reports only whether a network route exists, not whether the internet answers.
		switch(Application.internetReachability)
		{
		case NetworkReachability.ReachableViaCarrierDataNetwork:
			connectionAvailable = true;
			break;
		case NetworkReachability.ReachableViaLocalAreaNetwork:
			connectionAvailable = true;
			break;
		default:
			connectionAvailable = false;
			break;
		}

		// The two branches cover every case, so the ping branch is never reached and ping stays
		// null.
		if(!connectionAvailable)
			InternetIsNotAvailable();
		else if(connectionAvailable)
			InternetAvailable();
		else{
			ping = new Ping(pingAddress);
			pingStartTime = Time.time;
		}
	}

	// if the phone doesn't have connection to internet
	private void InternetIsNotAvailable()
	{
		verifyInternet = false;
	}

	// if the phone has connection to internet
	private void InternetAvailable()
	{
		verifyInternet = true;
	}

	// this function return true if the phone has connection to internet and false if not. 
	public bool IsInternetConnected(){
		// Returns the value set on the last check, which is at most one frame old.
		return verifyInternet;
	}

}
