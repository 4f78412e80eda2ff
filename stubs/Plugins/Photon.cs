// Stand-in for Photon PUN classic: the game server is not rebuilt, this is one in-process room.
// The local client connects, joins, raises events and writes its views' streams; the host side
// (PhotonHost) adds other players to the room and acts as them. Server answers and callbacks
// arrive a frame later (a server switch after serverHopSeconds), sent by name to every behaviour.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Photon
{
	/// <summary>
	/// Only three of PUN's callbacks are declared as virtuals here, unlike PUN's PunBehaviour,
	/// which declares them all; others such as OnLeftRoom reach a behaviour only through a method
	/// of that name.
	/// </summary>
	public class PunBehaviour : UnityEngine.MonoBehaviour
	{
		public virtual void OnJoinedLobby() { }
		public virtual void OnJoinedRoom() { }
		public virtual void OnDisconnectedFromPhoton() { }
	}
}

public delegate void EventCallback(byte eventCode, object content, int senderId);

/// <summary>
/// Only the name is kept, unlike PUN's RoomInfo, which also reports the player count, the capacity
/// and whether the room is open.
/// </summary>
public class RoomInfo { public string Name { get; internal set; } }
public class RoomOptions
{
	public bool IsVisible { get; set; } = true;
	public byte MaxPlayers { get; set; }
}
public class TypedLobby { public static readonly TypedLobby Default = new TypedLobby(); }
public class RaiseEventOptions { }
/// <summary>
/// Has no members, unlike PUN's PhotonMessageInfo, which carries the sender, the timestamp and the
/// view; observed scripts here are always passed a default value.
/// </summary>
public struct PhotonMessageInfo { }

public class PhotonPlayer
{
	internal readonly bool isLocal;
	string nickName;
	internal PhotonPlayer(bool isLocal, int id, string nickName) { this.isLocal = isLocal; ID = id; this.nickName = nickName; }
	public int ID { get; internal set; }
	public string NickName
	{
		get => nickName;
		set
		{
			if (!isLocal) { Debug.LogError("Error: Cannot change the name of a remote player!"); return; }
			nickName = value;
		}
	}
	public string name { get => NickName; set => NickName = value; }
	public bool IsMasterClient => PhotonNetwork.room.master == this;
	public override string ToString() => "#" + ID.ToString("00") + " '" + nickName + "'";
}

public class PhotonStream
{
	readonly List<object> data;
	int next;
	internal PhotonStream(bool writing, IEnumerable<object> received) { isWriting = writing; data = received?.ToList() ?? new List<object>(); }
	public bool isWriting { get; }
	public void SendNext(object value)
	{
		if (!isWriting) { Debug.LogError("Error: you cannot write/send to this stream as it's not writing!"); return; }
		data.Add(value);
	}
	public object ReceiveNext()
	{
		if (isWriting) { Debug.LogError("Error: you cannot read this stream as it's writing!"); return null; }
		return data[next++];
	}
	internal object[] ToArray() => data.ToArray();
}

public class PhotonView : MonoBehaviour
{
	/// <summary>The scripts whose OnPhotonSerializeView share this view's stream; when empty, every
	/// script under the view's object that declares it. A Transform entry stands for its object's scripts.</summary>
	public List<Component> ObservedComponents = new List<Component>();
	/// <summary>The player who instantiated it; null for an object of the scene, which the master client runs.</summary>
	public PhotonPlayer owner { get; internal set; }
	internal bool isMine => owner == null ? PhotonNetwork.isMasterClient : owner == PhotonNetwork.player;

	internal IEnumerable<Component> Observed()
	{
		IEnumerable<Component> list = ObservedComponents?.Where(c => c != null).ToList() ?? new List<Component>();
		if (!list.Any()) list = GetComponentsInChildren<Component>(true);
		return list.SelectMany(c => c is Transform t ? t.GetComponents<Component>() : new[] { c })
			.Where(c => !(c is Transform) && Engine.FindMethod(c.GetType(), "OnPhotonSerializeView") != null).Distinct().ToList();
	}
	internal void Serialize(PhotonStream stream)
	{
		foreach (var c in Observed())
		{
			try { Engine.FindMethod(c.GetType(), "OnPhotonSerializeView").Invoke(c, new object[] { stream, new PhotonMessageInfo() }); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
		}
	}
}

/// <summary>Sends position and rotation, and the speed given to it, which a remote copy keeps moving by between updates.</summary>
public class PhotonTransformView : MonoBehaviour
{
	Vector3 speed;
	float turnSpeed;
	bool received;
	public void SetSynchronizedValues(Vector3 speed, float turnSpeed) { this.speed = speed; this.turnSpeed = turnSpeed; }
	void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
	{
		if (stream.isWriting)
		{
			stream.SendNext(transform.position);
			stream.SendNext(transform.rotation);
			stream.SendNext(speed);
			stream.SendNext(turnSpeed);
		}
		else
		{
			// The values are applied at once with no smoothing, unlike PUN's PhotonTransformView,
			// whose inspector settings choose how it interpolates toward them.
			transform.position = (Vector3)stream.ReceiveNext();
			transform.rotation = (Quaternion)stream.ReceiveNext();
			speed = (Vector3)stream.ReceiveNext();
			turnSpeed = (float)stream.ReceiveNext();
			received = true;
		}
	}
	void Update()
	{
		var view = GetComponentInParent<PhotonView>();
		if (!received || view == null || view.isMine) return;
		transform.position += speed * Time.deltaTime;
		transform.rotation = Quaternion.Euler(0, turnSpeed * Time.deltaTime, 0) * transform.rotation;
	}
}

public static class Extensions
{
	public static bool GetActive(this GameObject target) => target.activeInHierarchy;
	public static bool AlmostEquals(this Vector3 target, Vector3 second, float sqrMagnitudePrecision) => (target - second).sqrMagnitude < sqrMagnitudePrecision;
	public static bool AlmostEquals(this float target, float second, float floatDiff) => Mathf.Abs(target - second) < floatDiff;
}

public static class PhotonNetwork
{
	internal enum State { Disconnected, Connecting, Disconnecting, InLobby, Joining, InRoom, Leaving, ToMaster }
	/// <summary>The room on the server side: everyone in it, the master client, and the objects it keeps for late joiners.</summary>
	internal class Room
	{
		internal string name;
		internal RoomOptions options = new RoomOptions();
		internal readonly List<PhotonPlayer> players = new List<PhotonPlayer>();
		internal PhotonPlayer master;
		internal int lastActor;
		internal readonly List<(PhotonPlayer owner, string prefab, Vector3 position, Quaternion rotation)> cached = new List<(PhotonPlayer, string, Vector3, Quaternion)>();
	}
	internal static State state;
	internal static Room room = new Room();
	internal static PhotonPlayer local = new PhotonPlayer(true, -1, "");
	internal static readonly List<PhotonView> netViews = new List<PhotonView>();

	public static EventCallback OnEventCall;
	public static bool autoCleanUpPlayerObjects { get; set; } = true;
	public static bool connected => state >= State.InLobby;
	internal static bool inRoom => state == State.InRoom;
	public static PhotonPlayer player => local;
	public static bool isMasterClient => inRoom && room.master == local;
	public static PhotonPlayer masterClient => inRoom ? room.master : null;
	public static PhotonPlayer[] playerList => inRoom ? room.players.ToArray() : new PhotonPlayer[0];
	public static PhotonPlayer[] otherPlayers => inRoom ? room.players.Where(p => p != local).ToArray() : new PhotonPlayer[0];

	static void Send(string message, object arg = null) => Engine.Broadcast(message, arg);

	public static bool ConnectUsingSettings(string gameVersion)
	{
		// gameVersion is never read, so clients of every version share the one room, unlike PUN,
		// which keeps players of different versions apart.
		if (state != State.Disconnected) { Debug.LogWarning("ConnectUsingSettings() failed. Can only connect while in state 'Disconnected'. Current state: " + state); return false; }
		state = State.Connecting;
		PhotonHandler.Later(PhotonHost.serverHopSeconds, () =>
		{
			if (state != State.Connecting) return;
			state = State.InLobby;
			Send("OnConnectedToPhoton");
			Send("OnJoinedLobby");
		});
		return true;
	}

	public static void Disconnect()
	{
		if (state == State.Disconnected || state == State.Disconnecting) return;
		state = State.Disconnecting;
		PhotonHandler.Later(0, () =>
		{
			LeftRoomCleanup();
			state = State.Disconnected;
			Send("OnDisconnectedFromPhoton");
		});
	}

	public static RoomInfo[] GetRoomList()
	{
		if (state != State.InLobby || room.players.Count == 0 || room.name == null || !room.options.IsVisible) return new RoomInfo[0];
		return new[] { new RoomInfo { Name = room.name } };
	}

	public static bool JoinOrCreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
	{
		if (state != State.InLobby) { Debug.LogError("JoinOrCreateRoom failed. Client is not on Master Server or not yet ready to call operations. Wait for callback: OnJoinedLobby or OnConnectedToMaster."); return false; }
		state = State.Joining;
		PhotonHandler.Later(0, () =>
		{
			if (state != State.Joining) return;
			bool create = room.players.Count == 0;
			if (create) { room.options = roomOptions ?? new RoomOptions(); }
			else if (room.options.MaxPlayers > 0 && room.players.Count >= room.options.MaxPlayers)
			{
				state = State.InLobby;
				Send("OnPhotonJoinRoomFailed", new object[] { (short)32765, "Game full" });
				return;
			}
			// A later joiner enters the existing room whatever name it asks for, unlike PUN, where
			// each name is its own room; typedLobby is ignored too.
			if (room.name == null) room.name = roomName;
			local.ID = ++room.lastActor;
			room.players.Add(local);
			if (room.master == null) room.master = local;
			state = State.InRoom;
			foreach (var s in room.cached.ToList()) Spawn(s.owner, s.prefab, s.position, s.rotation);
			if (create) Send("OnCreatedRoom");
			Send("OnJoinedRoom");
		});
		return true;
	}

	public static bool LeaveRoom()
	{
		if (state != State.InRoom) { Debug.LogWarning("PhotonNetwork.room is null. You don't have to call LeaveRoom() when you're not in one. State: " + state); return false; }
		state = State.Leaving;
		PhotonHandler.Later(0, () =>
		{
			if (state != State.Leaving) return;
			LeftRoomCleanup();
			state = State.ToMaster;
			Send("OnLeftRoom");
			PhotonHandler.Later(PhotonHost.serverHopSeconds, () =>
			{
				if (state != State.ToMaster) return;
				state = State.InLobby;
				Send("OnJoinedLobby");
			});
		});
		return true;
	}

	/// <summary>Leaves the server's room and destroys every networked object here.</summary>
	static void LeftRoomCleanup()
	{
		if (!room.players.Contains(local)) return;
		room.players.Remove(local);
		room.cached.RemoveAll(s => s.owner == local);
		if (room.master == local) room.master = room.players.OrderBy(p => p.ID).FirstOrDefault();
		if (room.players.Count == 0) room = new Room();
		local.ID = -1;
		foreach (var v in netViews) if (v != null) UnityEngine.Object.Destroy(v.gameObject);
		netViews.Clear();
	}

	public static bool RaiseEvent(byte eventCode, object eventContent, bool sendReliable, RaiseEventOptions options)
	{
		// The event code is not checked against the 0..199 range this warning names, unlike PUN,
		// which refuses codes of 200 and up; sendReliable and options are ignored, and the event
		// reaches no other client, only PhotonHost.sentEvents.
		if (!inRoom) { Debug.LogWarning("RaiseEvent() failed. Your event is not being sent! Check if your are in a Room and the eventCode must be less than 200 (0..199)."); return false; }
		PhotonHost.sentEvents.Add((eventCode, eventContent));
		return true;
	}

	public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, byte group)
	{
		if (!inRoom) { Debug.LogError("Failed to Instantiate prefab: " + prefabName + ". Client should be in a room. Current state: " + state); return null; }
		// The group argument is never read, unlike PUN, where it puts the object's updates into an
		// interest group.
		var go = Spawn(local, prefabName, position, rotation);
		if (go != null) room.cached.Add((local, prefabName, position, rotation));
		return go;
	}
	internal static GameObject Spawn(PhotonPlayer owner, string prefabName, Vector3 position, Quaternion rotation)
	{
		var prefab = Resources.Load(prefabName, typeof(GameObject)) as GameObject;
		if (prefab == null) { Debug.LogError("Failed to Instantiate prefab: " + prefabName + ". Verify the Prefab is in a Resources folder (and not in a subfolder)"); return null; }
		if (prefab.GetComponent<PhotonView>() == null) { Debug.LogError("Failed to Instantiate prefab:" + prefabName + ". Prefab must have a PhotonView component."); return null; }
		var go = UnityEngine.Object.Instantiate(prefab, position, rotation);
		foreach (var v in go.GetComponentsInChildren<PhotonView>(true)) { v.owner = owner; netViews.Add(v); }
		return go;
	}

	public static void DestroyPlayerObjects(int targetPlayerId)
	{
		if (!connected) { Debug.LogError("Cannot send messages when not connected. Either connect to Photon OR use offline mode!"); return; }
		if (!isMasterClient && targetPlayerId != local.ID) { Debug.LogError("DestroyPlayerObjects() failed, cause players can only destroy their own GameObjects. A Master Client can destroy anyone's. This is master: " + isMasterClient); return; }
		DestroyObjectsOf(targetPlayerId);
	}
	internal static void DestroyObjectsOf(int playerId)
	{
		room.cached.RemoveAll(s => s.owner.ID == playerId);
		foreach (var v in netViews.Where(v => v != null && v.owner != null && v.owner.ID == playerId).ToList())
		{
			netViews.Remove(v);
			UnityEngine.Object.Destroy(v.gameObject);
		}
	}

	public static bool SetMasterClient(PhotonPlayer masterClientPlayer)
	{
		if (!inRoom) return false;
		PhotonHandler.Later(0, () => SwitchMaster(masterClientPlayer));
		return true;
	}
	internal static void SwitchMaster(PhotonPlayer p)
	{
		if (p == null || !room.players.Contains(p) || room.master == p) return;
		room.master = p;
		if (inRoom) Send("OnMasterClientSwitched", p);
	}

	public static bool CloseConnection(PhotonPlayer kickPlayer)
	{
		if (!connected) { Debug.LogError("Cannot send messages when not connected. Either connect to Photon OR use offline mode!"); return false; }
		if (!isMasterClient) { Debug.LogError("CloseConnection: Only the masterclient can kick another player."); return false; }
		if (kickPlayer == null) { Debug.LogError("CloseConnection: No such player connected!"); return false; }
		PhotonHandler.Later(0, () => { if (kickPlayer == local) Disconnect(); else PlayerLeft(kickPlayer); });
		return true;
	}
	internal static void PlayerLeft(PhotonPlayer p)
	{
		if (!room.players.Remove(p)) return;
		if (autoCleanUpPlayerObjects) DestroyObjectsOf(p.ID);
		if (inRoom) Send("OnPhotonPlayerDisconnected", p);
		if (room.master == p) SwitchMaster(room.players.OrderBy(x => x.ID).FirstOrDefault());
		if (room.players.Count == 0) room = new Room();
	}

	internal static void Reset()
	{
		state = State.Disconnected;
		room = new Room();
		local = new PhotonPlayer(true, -1, "");
		netViews.Clear();
		OnEventCall = null;
		autoCleanUpPlayerObjects = true;
	}

	/// <summary>Once a tenth of a second, with others in the room, the views run here write their streams.</summary>
	internal static void SerializeViews()
	{
		if (!inRoom || room.players.Count <= 1) return;
		foreach (var v in UnityEngine.Object.FindObjectsOfType<PhotonView>())
		{
			if (!v.isMine) continue;
			var stream = new PhotonStream(true, null);
			v.Serialize(stream);
			PhotonHost.written[v] = stream.ToArray();
		}
	}
	internal static void Receive(PhotonView view, object[] values) { if (inRoom && view != null) view.Serialize(new PhotonStream(false, values)); }
	internal static void ReceiveEvent(PhotonPlayer sender, byte code, object content)
	{
		if (!inRoom || !room.players.Contains(sender) || OnEventCall == null) return;
		foreach (EventCallback handler in OnEventCall.GetInvocationList())
		{
			try { handler(code, content, sender.ID); }
			catch (Exception e) { Debug.LogException(e); }
		}
	}
}

/// <summary>The hidden object that delivers server answers a frame after they were asked for.</summary>
internal sealed class PhotonHandler : MonoBehaviour
{
	static PhotonHandler instance;
	static readonly List<(int frame, float due, Action action)> queue = new List<(int, float, Action)>();
	float nextSerialize;

	internal static void Later(float seconds, Action action)
	{
		if (instance == null)
		{
			var go = new GameObject("PhotonMono");
			DontDestroyOnLoad(go);
			instance = go.AddComponent<PhotonHandler>();
		}
		queue.Add((Time.frameCount, Time.unscaledTime + seconds, action));
	}
	internal static void Reset() => queue.Clear();

	void Update()
	{
		foreach (var item in queue.Where(i => i.frame < Time.frameCount && i.due <= Time.unscaledTime + 1e-5f).ToList())
		{
			queue.Remove(item);
			item.action();
		}
		if (Time.unscaledTime >= nextSerialize)
		{
			nextSerialize = Time.unscaledTime + 0.1f;
			PhotonNetwork.SerializeViews();
		}
	}
}

/// <summary>The host side of the stand-in room: the server and the other players in it.</summary>
public static class PhotonHost
{
	/// <summary>How long a trip to a new server takes: connecting, and going back to the lobby after leaving a room.</summary>
	public static float serverHopSeconds = 0.25f;
	/// <summary>The events the local player raised, in order.</summary>
	public static readonly List<(byte code, object content)> sentEvents = new List<(byte, object)>();
	/// <summary>The last values each view run here wrote to its stream.</summary>
	public static readonly Dictionary<PhotonView, object[]> written = new Dictionary<PhotonView, object[]>();
	public static string roomName => PhotonNetwork.room.name;
	/// <summary>Everyone in the room, the local player included once joined.</summary>
	public static PhotonPlayer[] roomPlayers => PhotonNetwork.room.players.ToArray();

	/// <summary>Another player joins the room (the first one in is its master client).</summary>
	public static PhotonPlayer AddRemotePlayer(string nickName)
	{
		var p = new PhotonPlayer(false, ++PhotonNetwork.room.lastActor, nickName);
		PhotonHandler.Later(0, () =>
		{
			PhotonNetwork.room.players.Add(p);
			if (PhotonNetwork.room.master == null) PhotonNetwork.room.master = p;
			if (PhotonNetwork.inRoom) Engine.Broadcast("OnPhotonPlayerConnected", p);
		});
		return p;
	}
	/// <summary>Another player leaves the room.</summary>
	public static void RemovePlayer(PhotonPlayer player) => PhotonHandler.Later(0, () => PhotonNetwork.PlayerLeft(player));
	public static void RaiseEventAs(PhotonPlayer sender, byte code, object content) => PhotonHandler.Later(0, () => PhotonNetwork.ReceiveEvent(sender, code, content));
	public static void SetMasterClient(PhotonPlayer player) => PhotonHandler.Later(0, () => PhotonNetwork.SwitchMaster(player));
	/// <summary>Another player instantiates a networked prefab; the room keeps it for whoever joins later.</summary>
	public static void InstantiateAs(PhotonPlayer owner, string prefabName, Vector3 position, Quaternion rotation)
	{
		PhotonHandler.Later(0, () =>
		{
			if (!PhotonNetwork.room.players.Contains(owner)) return;
			PhotonNetwork.room.cached.Add((owner, prefabName, position, rotation));
			if (PhotonNetwork.inRoom) PhotonNetwork.Spawn(owner, prefabName, position, rotation);
		});
	}
	/// <summary>The owner of a view sends its stream: the values are read by the view's observed scripts here.</summary>
	public static void SendSerialized(PhotonView view, params object[] values) => PhotonHandler.Later(0, () => PhotonNetwork.Receive(view, values));

	public static void Reset()
	{
		PhotonNetwork.Reset();
		PhotonHandler.Reset();
		sentEvents.Clear();
		written.Clear();
		serverHopSeconds = 0.25f;
	}
}
