using UnityEngine;
using System;

public class MenuOpponentsNetworkView
{
	public Action OnButtonRefreshPressedEvent;
	public Action<String> OnButtonCreatePressedEvent;
	public Action<HostData> OnRoomSelectedEvent;

	String serverName = "Server Name";

	public MenuOpponentsNetworkView(GameObject view)
	{
	}

	public void SetActiveRecursively(bool value)
	{
	}

	public void ShowHostList(HostData[] hostData)
	{
	}

	public void DestroyHostList()
	{
	}

	//The renderer has to be deactivated so we don't see an object on the screen
	//collider has to be deactivated so there is no problem between ray hitting and finding better target
	void DeactiveRendererAndCollider(GameObject gameObject, bool value)
	{
		if(gameObject.GetComponent<Renderer>())
		{
			gameObject.GetComponent<Renderer>().enabled = value;
		}
		if(gameObject.GetComponent<Collider>())
		{
			gameObject.GetComponent<Collider>().enabled = value;
		}

		// Recurses through every descendant, so the whole subtree gets the same enabled state.
		foreach (Transform child in gameObject.transform) 
		{
			DeactiveRendererAndCollider(child.gameObject, value);
		}
	}

	void OnRoomSelected(HostData hostData)
	{
		// Invoking a null delegate throws, so a subscriber must be attached to OnRoomSelectedEvent
		// before a room is selected.
		OnRoomSelectedEvent(hostData);
	}

	void OnButtonCreatePressed()
	{
		Debug.Log("OnButtonCreatePressed!");
		// Passes the fixed serverName field; throws if no handler is attached to
		// OnButtonCreatePressedEvent.
		OnButtonCreatePressedEvent(serverName);
	}

	void OnButtonRefreshPressed()
	{
		Debug.Log("OnButtonRefreshPressed!");
		// Throws if OnButtonRefreshPressedEvent has no subscriber.
		OnButtonRefreshPressedEvent();
	}

	void Update()
	{
	}

	void OnButtonApplyRoomClickedEventHandler()
	{
	}

	void OnButtonCreateRoomClickedEventHandler()
	{
	}

	void OnButtonJoinClickedEventHandler()
	{
	}

	void OnButtonInternetClickedEventHandler()
	{
	}
}
