/*
 * Runs a polling NAT capability test through Unity's Network API and turns the result into status
 * strings. StartTest records whether NAT will actually be used, from whether the machine has a
 * public address, and starts a coroutine that calls Test once per frame until doneTesting is set.
 * Test maps each result to a message and a suggested NAT setting, and on finishing compares that
 * suggestion with UseNatActual.
 */
using SeltaVel.Core.Timing;
using UnityEngine;

namespace SeltaVel.Core.Unity
{
	public class TestConnection
	{
		public static TestConnection Instance
		{
			get
			{
				// Created on first access; the static field is declared near the end of the class.
				return _instance ?? (_instance = new TestConnection());
			}
		}

		private TestConnection()
		{
		}

		public void StartTest()
		{
			UseNatActual = !Network.HavePublicAddress();
			CoroutineLaunch.StartThisCoroutine(IETest());
		}

		private System.Collections.IEnumerator IETest()
		{
			while (doneTesting == false)
			{
				Test();
				// Waits one frame between polls.
				yield return null;
			}
		}

		private void Test()
		{
			connectionTestResult = Network.TestConnection();

			// Error, connectable public IP, both limited-NAT cases and both punchthrough cases end
			// the test; blocked port ends only after its probe window, Undetermined keeps polling,
			// and PublicIPNoServerStarted and unlisted results leave doneTesting unchanged.
			switch (this.connectionTestResult)
			{
				case ConnectionTesterStatus.Error:
					this.testMessage = "problem determining NAT capabilities";
					this.doneTesting = true;
					break;

				case ConnectionTesterStatus.Undetermined:
					this.testMessage = "undetermined NAT capabilities- please wait.";
					this.doneTesting = false;
					break;

				case ConnectionTesterStatus.PublicIPIsConnectable:
					this.testMessage = "directly connectable public IP address.";
					this._suggestedUseNatSetting = NatNeeded.No;
					this.doneTesting = true;
					break;

				case ConnectionTesterStatus.PublicIPPortBlocked:
					this.testMessage = "non-connectable public IP address (port " + this.serverPort + " blocked), running a server is impossible.";
					this._suggestedUseNatSetting = NatNeeded.No;
					// The first hit starts a NAT probe and a 10-second window; later frames finish
					// with NAT suggested once Time.time passes the timer.
					if (!this.probingPublicIP)
					{
						this.connectionTestResult = Network.TestConnectionNAT();
						this.probingPublicIP = true;
						this.testStatus = "testing if blocked public IP can be circumvented";
						this.timer = Time.time + 10;
					}
					else if (Time.time > this.timer)
					{
						this.probingPublicIP = false; 		//reset
						this._suggestedUseNatSetting = NatNeeded.Yes;
						this.doneTesting = true;
					}
					break;

				case ConnectionTesterStatus.PublicIPNoServerStarted:
					testMessage = "public IP address but server not initialized, it must be started to check server accessibility. Restart connection test when ready.";
					break;

				case ConnectionTesterStatus.LimitedNATPunchthroughPortRestricted:
					this.testMessage = "limited NAT punchthrough capabilities. Cannot connect to all types of NAT servers. Running a server is ill advised as not everyone can connect.";
					this._suggestedUseNatSetting = NatNeeded.Yes;
					this.doneTesting = true;
					break;

				case ConnectionTesterStatus.LimitedNATPunchthroughSymmetric:
					this.testMessage = "limited NAT punchthrough capabilities. Cannot connect to all types of NAT servers. Running a server is ill advised as not everyone can connect.";
					this._suggestedUseNatSetting = NatNeeded.Yes;
					this.doneTesting = true;
					break;

				case ConnectionTesterStatus.NATpunchthroughAddressRestrictedCone:
				case ConnectionTesterStatus.NATpunchthroughFullCone:
					this.testMessage = "NAT punchthrough capable. Can connect to all servers and receive connections from all clients. Enabling NAT punchthrough functionality.";
					this._suggestedUseNatSetting = NatNeeded.Yes;
					this.doneTesting = true;
					break;

				default:
					testMessage = "error in test routine, got " + connectionTestResult;
					break;
			}

			// Error finishes without setting a suggestion, so it lands in the Undetermined branch;
			// with UseNatActual true that message says NAT will be used.
			if (doneTesting)
			{
				if (this._suggestedUseNatSetting == NatNeeded.Yes)
				{
					if (this.UseNatActual)
					{
						this.shouldEnableNatMessage = "When starting a server the NAT punchthrough feature should (and will) be enabled";
					}
					else
					{
						this.shouldEnableNatMessage = "When starting a server the NAT punchthrough feature should (but won't) be enabled. Contact the developers.";
					}
				}
				else
				{
					if (this._suggestedUseNatSetting == NatNeeded.No)
					{
						if (this.UseNatActual)
						{
							this.shouldEnableNatMessage = "NAT punchthrough not needed but will be automatically and incorrectly applied. Contact the developers.";
						}
						else
						{
							this.shouldEnableNatMessage = "NAT punchthrough not needed and will not be used.";
						}
					}
					else
					{
						if (this.UseNatActual)
						{
							this.shouldEnableNatMessage = "Could not determine if NAT punchthrough needed- will be used.";
						}
						else
						{
							this.shouldEnableNatMessage = "Could not determine if NAT punchthrough needed- will not be used.";
						}
					}
				}

				this.testStatus = "done testing";
			}
		}

		public float timer = 0f;
		public string testStatus = "testing network connection capabilities.";
		public string testMessage = "test in progress";
		public string shouldEnableNatMessage = "";
		public bool doneTesting = false;
		public bool probingPublicIP = false;
		/// <summary>
		/// Used only in the blocked-port message.
		/// </summary>
		public int serverPort = 10737;
		private ConnectionTesterStatus connectionTestResult = ConnectionTesterStatus.Undetermined;
		
		private NatNeeded _suggestedUseNatSetting = NatNeeded.Undetermined;
		/// <summary>
		/// Set by StartTest to true when the machine lacks a public address.
		/// </summary>
		public bool UseNatActual { get; private set; } = false;
		
		/// <summary>
		/// Returns false for exactly three pairs: port-restricted with symmetric in either order,
		/// and symmetric with symmetric; any other pair, including two port-restricted types,
		/// returns true.
		/// </summary>
		public bool CanConnectTo(ConnectionTesterStatus type1, ConnectionTesterStatus type2)
		{
			if (type1 == ConnectionTesterStatus.LimitedNATPunchthroughPortRestricted && type2 == ConnectionTesterStatus.LimitedNATPunchthroughSymmetric)
			{
				return false;
			}
			else if (type1 == ConnectionTesterStatus.LimitedNATPunchthroughSymmetric && type2 == ConnectionTesterStatus.LimitedNATPunchthroughPortRestricted)
			{
				return false;
			}
			else if (type1 == ConnectionTesterStatus.LimitedNATPunchthroughSymmetric && type2 == ConnectionTesterStatus.LimitedNATPunchthroughSymmetric)
			{
				return false;
			}

			return true;
		}

		private static TestConnection _instance = null;

		public enum NatNeeded
		{
			Undetermined,
			Yes,
			No
		}
	}
}
