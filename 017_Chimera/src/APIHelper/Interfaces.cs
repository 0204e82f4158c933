using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Chimera.Discovery.DataModel;

namespace Chimera.APIHelper
{
	/// <summary>A UDP socket for WS-Discovery multicast; UdpClientImpl implements it.</summary>
	public interface IUdpClient : IDisposable
	{
		Socket Client { get; set; }

		void JoinMulticastGroup(IPAddress multicastAddr);

		void DropMulticastGroup(IPAddress multicastAddr);

		Task<UdpReceiveResult> ReceiveAsync();

		Task<int> SendAsync(byte[] datagram, int bytes, string hostname, int port);
	}

	/// <summary>The name of the network the device is on.</summary>
	public interface INetworkInfo
	{
		string GetNetworkName();
	}

	/// <summary>The one user name and password the app keeps for AppName.</summary>
	public interface IStoredCredentials
	{
		string AppName { get; set; }

		string UserName { get; }

		string Password { get; }

		void SaveCredentials(string username, string password);

		void DeleteCredentials();
	}

	/// <summary>Keeps work running while the app is in the background.</summary>
	public interface IBackgroundTaskHelper
	{
		Task<bool> RunWhileAppIsBackgrounded(Func<Task> taskFunc);

		int BackgroundTimeRemaining();
	}

	/// <summary>The phone's cameras, each as a DiscoveredDevice.</summary>
	public interface ICameraProvider
	{
		event EventHandler AvailableCamerasChanged;

		Task<List<DiscoveredDevice>> GetAvailableCameras();

		void BeginCameraUpdate();

		void EndCameraUpdate();
	}

	/// <summary>A decoded image file: its size, resolution and 4-byte pixels.</summary>
	public interface IBitmapImage : IDisposable
	{
		int Width { get; set; }

		int Height { get; set; }

		int Resolution { get; set; }

		byte[] Data { get; set; }

		Task GetBoundariesOnly();

		Task ToPixelArrayAsync();
	}

	/// <summary>Orientation, skew and auto-tone analysis of a page's pixels.</summary>
	public interface IProcessImage
	{
		Task<int> GetOrientaion(int width, int height, int stride, int resolution, byte[] pixeldata);

		Task<double> GetDeskewAngle(int width, int height, int stride, int resolution, byte[] pixeldata);

		Task<byte[]> AutoTone(int width, int height, int stride, int resolution, byte[] pixeldata);
	}
}
