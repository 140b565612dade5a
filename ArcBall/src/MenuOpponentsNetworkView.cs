using UnityEngine;
using System;
using System.Collections.Generic;
using UniLib;

public class MenuOpponentsNetworkView
{
	public Action OnButtonRefreshPressedEvent;
	public Action<String> OnButtonCreatePressedEvent;
	public Action<HostData> OnRoomSelectedEvent;

	String serverName = "Server Name";
	GameObject view;
	List<UIArcButton> hostList = new List<UIArcButton>();

	public MenuOpponentsNetworkView(GameObject view)
	{
		this.view = view;
		AddButton("CREATE", 0, OnButtonCreatePressed);
		AddButton("REFRESH", 1, OnButtonRefreshPressed);
	}

	public void SetActiveRecursively(bool value)
	{
		SetRendererAndColliderEnabled(view, value);
	}

	/// <summary>
	/// One button a room, below CREATE and REFRESH, in place of the rooms shown before.
	/// </summary>
	public void ShowHostList(HostData[] hostData)
	{
		DestroyHostList();
		for (int i = 0; i < hostData.Length; i++)
		{
			HostData host = hostData[i];
			hostList.Add(AddButton(host.gameName, 2 + i, () => OnRoomSelected(host)));
		}
	}

	public void DestroyHostList()
	{
		foreach (var button in hostList)
			button.Destroy();
		hostList.Clear();
	}

	/// <summary>
	/// A button on the lobby's object, so that it is shown and hidden with it.
	/// </summary>
	UIArcButton AddButton(string text, int row, Action action)
	{
		var button = new UIArcButton(new IntRect(Layout.gameRect.x, Layout.gameRect.y + row * (Layout.elementSize + Layout.smallMargin), Layout.largeElementWidth, Layout.elementSize), "ButtonWide");
		button.SetText(text);
		button.Z = _g.zPopup;
		button.AddTarget(action, UIControlEvents.click);
		button.GetGameObject().transform.parent = view.transform;
		button.label.GetGameObject().transform.parent = view.transform;
		return button;
	}

	//The renderer has to be deactivated so we don't see an object on the screen
	//collider has to be deactivated so there is no problem between ray hitting and finding better target
	void SetRendererAndColliderEnabled(GameObject gameObject, bool value)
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
			SetRendererAndColliderEnabled(child.gameObject, value);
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
