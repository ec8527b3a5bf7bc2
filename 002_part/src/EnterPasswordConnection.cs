using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class EnterPasswordConnection : NetworkBehaviour {
	//communicates between the password Canvas and ClientSettings
	public GameObject client_prefab;

	//hands the typed password to the client, which joins the team it belongs to
	public void set_password(string the_password)
	{
		ClientSettings client_settings = client_prefab.GetComponent<ClientSettings> ();
		client_settings.SetPassword (the_password);
	}
}
