// Stand-in for Unity's modules, TextMeshPro, DOTween, and Netcode with the UNet transport (UDP on this machine).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using Unity.Netcode.Transports.UNET;
using UnityEngine;
using UnityEngine.Events;

namespace UnityEngine.Events
{
	public class UnityEvent { Action listeners; public void AddListener(Action a) => listeners += a; public void Invoke() => listeners?.Invoke(); }
	public class UnityEvent<T> { Action<T> listeners; public void AddListener(Action<T> a) => listeners += a; public void Invoke(T value) => listeners?.Invoke(value); }
}

namespace UnityEngine.UI
{
	public class Button : Behaviour
	{
		public UnityEvent onClick = new();
		public bool interactable = true;
		public void Click() { if (interactable) onClick.Invoke(); }
	}
}

namespace TMPro
{
	public class TMP_Text : UnityEngine.Behaviour { public string text; }

	public class TMP_InputField : UnityEngine.Behaviour
	{
		string value = "";
		public UnityEvent<string> onValueChanged = new();
		public string text { get => value; set => onValueChanged.Invoke(this.value = value); }
	}
}

namespace UnityEngine.InputSystem
{
	public class PlayerInput : Behaviour { public Dictionary<string, InputAction> actions = new(); }

	public class InputAction
	{
		int pressedFrame;
		public void Press() => pressedFrame = Engine.frame + 1;
		public bool WasPressedThisFrame() => pressedFrame == Engine.frame;
	}
}

namespace UnityEngine.AI
{
	public enum NavMeshPathStatus { PathComplete }

	/// <summary>
	/// This agent moves straight toward its destination at 3.5 units a second, ignoring any mesh,
	/// and always reports a complete path, unlike Unity's.
	/// </summary>
	public class NavMeshAgent : MonoBehaviour
	{
		Vector3? destination;
		public NavMeshPathStatus pathStatus => NavMeshPathStatus.PathComplete;
		public bool isOnNavMesh => enabled;
		public bool SetDestination(Vector3 target) => (destination = target) != null;
		public void ResetPath() => destination = null;

		void Update()
		{
			var way = (destination ?? transform.position) - transform.position;
			if (way != Vector3.Zero)
				transform.position += way * MathF.Min(1, 3.5f * Time.deltaTime / way.Length());
		}
	}
}

namespace UnityEngine.Animations
{
	public record struct ConstraintSource { public float weight; public Transform sourceTransform; }

	/// <summary>
	/// No rotation is applied; Unity's constraint turns the object toward its sources.
	/// </summary>
	public class LookAtConstraint : Behaviour
	{
		List<ConstraintSource> sources = new();
		public bool constraintActive;
		public Vector3 rotationOffset;
		public float roll;
		public int sourceCount => sources.Count;
		public void AddSource(ConstraintSource source) => sources.Add(source);
		public ConstraintSource GetSource(int index) => sources[index];
		public void SetSource(int index, ConstraintSource source) => sources[index] = source;
	}
}

namespace UnityEngine.Rendering.PostProcessing
{
	public class PostProcessVolume : Behaviour { public PostProcessProfile profile; }
	public class PostProcessProfile { public List<object> settings = new(); public T GetSetting<T>() => settings.OfType<T>().First(); }
	public record ColorGrading { public FloatParameter saturation = new(); }
	public record FloatParameter { public float value; }
}

namespace DG.Tweening
{
	public class Tween
	{
		internal Action<float> setter;
		internal Action complete;
		internal float duration, elapsed;
		internal bool unscaled;
		public Tween SetUpdate(bool isIndependentUpdate) { unscaled = isIndependentUpdate; return this; }
		public Tween OnComplete(Action action) { complete = action; return this; }
	}

	public static class DOTween
	{
		static readonly List<Tween> tweens = new();

		public static Tween To(Action<float> setter, float from, float to, float duration)
		{
			// Progress is linear; DOTween eases with OutQuad by default.
			tweens.Add(new Tween { setter = k => setter(from + (to - from) * k), duration = duration });
			return tweens[^1];
		}

		public static Tween DOScale(this Transform transform, Vector3 end, float duration)
		{
			var start = transform.localScale;
			return To(k => transform.localScale = Vector3.Lerp(start, end, k), 0, 1, duration);
		}

		internal static void Step()
		{
			foreach (var tween in tweens.ToArray())
			{
				tween.elapsed += tween.unscaled ? 0.02f : Time.deltaTime;
				tween.setter(Math.Min(tween.elapsed / tween.duration, 1));
				if (tween.elapsed >= tween.duration && tweens.Remove(tween))
					tween.complete?.Invoke();
			}
		}
	}
}

namespace Unity.Netcode.Transports.UNET
{
	public class UNetTransport : Behaviour { public string ConnectAddress; public int ConnectPort, ServerListenPort; }
}

namespace Unity.Netcode
{
	public class NetworkBehaviour : MonoBehaviour
	{
		public bool IsLocalPlayer;
		public bool IsServer => NetworkManager.Singleton.IsServer;
		public bool IsHost => IsServer && NetworkManager.Singleton.IsClient;
	}

	// A client sends a byte; the host replies with the approved position or nothing.
	public class NetworkManager : MonoBehaviour
	{
		public class ConnectionApprovalRequest { }
		public class ConnectionApprovalResponse { public bool Approved, CreatePlayerObject, Pending; public uint? PlayerPrefabHash; public Vector3 Position; public Quaternion Rotation; }
		public static NetworkManager Singleton;
		public GameObject PlayerPrefab;
		public Action<ConnectionApprovalRequest, ConnectionApprovalResponse> ConnectionApprovalCallback;
		public bool IsServer, IsClient;
		UdpClient socket;

		void Awake() => Singleton = this;
		void OnDestroy() => Shutdown();

		public void StartHost()
		{
			socket = new UdpClient(GetComponent<UNetTransport>().ServerListenPort);
			IsServer = IsClient = true;
			Spawn(Approve());
		}

		public void StartClient()
		{
			var transport = GetComponent<UNetTransport>();
			socket = new UdpClient();
			socket.Send([0], 1, transport.ConnectAddress, transport.ConnectPort);
			IsClient = true;
		}

		public void Shutdown()
		{
			socket?.Close();
			socket = null;
			IsServer = IsClient = false;
		}

		byte[] Approve()
		{
			var response = new ConnectionApprovalResponse();
			ConnectionApprovalCallback?.Invoke(new(), response);
			return response.Approved && response.CreatePlayerObject ? MemoryMarshal.AsBytes(new[] { response.Position }.AsSpan()).ToArray() : [];
		}

		void Spawn(byte[] position)
		{
			if (position.Length == 0)
				return;
			var player = Instantiate(PlayerPrefab);
			player.transform.position = MemoryMarshal.Read<Vector3>(position);
			foreach (var behaviour in player.components.OfType<NetworkBehaviour>())
				behaviour.IsLocalPlayer = true;
		}

		/// <summary>
		/// Unlike Netcode, nothing is synchronised: the host only replies with a position, and each
		/// side spawns only its own local player.
		/// </summary>
		void Update()
		{
			IPEndPoint from = null;
			while (socket?.Available > 0)
			{
				var data = socket.Receive(ref from);
				if (IsServer)
					socket.Send(Approve(), from);
				else
					Spawn(data);
			}
		}
	}
}
