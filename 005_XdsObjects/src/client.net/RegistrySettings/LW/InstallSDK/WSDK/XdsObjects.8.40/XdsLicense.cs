/*
 * Grants license objects to code whose call stack holds an assembly signed with one of a fixed
 * list of strong-name public keys. a() tries each key index, and IsCallerSignedWith checks each
 * stack frame's assembly evidence for that key. For each match, an am is built that copies the
 * key's expiry and product code and queues the key's message on the thread pool. c later reports
 * those stored values through its out parameters.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using XdsObjects.Enums;

internal class am : ao
{
	private class TrustedKey
	{
		internal string Message = "";
		/// <summary>
		/// Static, so across all keys and instances the message is shown at most once.
		/// </summary>
		private static bool messageShown;

		internal TrustedKey(byte[] A_0, DateTime A_1, ushort A_2, string A_3)
		{
			PublicKey = new System.Security.Permissions.StrongNamePublicKeyBlob(A_0);
			ProductCode = A_2;
			Expiry = A_1;
			Message = A_3;
		}

		internal TrustedKey(byte[] A_0, DateTime A_1, ushort A_2)
		{
			PublicKey = new System.Security.Permissions.StrongNamePublicKeyBlob(A_0);
			ProductCode = A_2;
			Expiry = A_1;
		}

		internal void ShowMessage(object A_0)
		{
			lock (Message)
			{
				if (Message != "" && !messageShown)
				{
					an.b(this.Message);
					messageShown = true;
				}
			}
		}

		internal System.Security.Permissions.StrongNamePublicKeyBlob PublicKey;
		internal ushort ProductCode;
		internal DateTime Expiry;
		internal LicenseTypes LicenseType;
	}

	/// <summary>
	/// A new array is built on every call. Its index order matters, because am keeps the index in k
	/// and IsCallerSignedWith reads keys by index.
	/// </summary>
	private static TrustedKey[] GetTrustedKeys()
	{
		return new TrustedKey[4]
		{
			new TrustedKey(new byte[] { 0 } /* strong-name public key placeholder */, DateTime.MaxValue, XdsObjects.XdsLicense.c),
			new TrustedKey(new byte[] { 0 } /* strong-name public key placeholder */, DateTime.MaxValue, XdsObjects.XdsLicense.c),
			new TrustedKey(new byte[] { 0 } /* strong-name public key placeholder */, DateTime.MaxValue, 2975),
			new TrustedKey(new byte[] { 0 } /* strong-name public key placeholder */, DateTime.MaxValue, 2975)
		};
	}

	private static bool IsCallerSignedWith(int A_0)
	{
		bool isValid;
		try
		{
			TrustedKey[] keys = GetTrustedKeys();
			StackFrame[] frames = new StackTrace().GetFrames();
			isValid = false;
			// Every frame is checked, not just the direct caller, so a signed assembly anywhere up
			// the stack gives a match.
			for (int index = 0; index < frames.Length; index++)
			{
				System.Security.Policy.StrongName strongName = frames[index].GetMethod().Module.Assembly.Evidence.GetHostEvidence<System.Security.Policy.StrongName>();
				// Assemblies without strong-name evidence or a public key are skipped.
				if (strongName == null || strongName.PublicKey == null)
				{
					continue;
				}
				if (strongName.PublicKey.Equals((object)keys[A_0].PublicKey))
				{
					isValid = true;
					break;
				}
			}
		}
		catch (Exception ex)
		{
			ao.a("Exception is thrown " + ex.Message);
			// Any failure while reading frames or evidence counts as no match for this key.
			isValid = false;
		}
		return isValid;
	}

	internal static List<ao> a()
	{
		var list = new List<ao>();
		var keys = GetTrustedKeys();
		// Each matching key adds one entry, so the list holds between zero and four items; a stack
		// signed only with key 2 yields one am with k = 2.
		for (var counter = 0; counter < keys.Length; counter++)
		{
			if (IsCallerSignedWith(counter))
			{
				list.Add((ao)new am(counter));
			}
		}
		return list;
	}

	internal am(int A_0)
	{
		var key = GetTrustedKeys()[A_0];
		i = key.Expiry;
		((@as)this).g = key.ProductCode;
		j = 65535;
		k = (ushort)A_0;
		// Runs off the calling thread. ShowMessage does nothing when Message is empty, and the
		// keys listed here use the three-argument constructor, which leaves it empty.
		ThreadPool.QueueUserWorkItem(new WaitCallback(key.ShowMessage));
	}

	internal override void c(
		out string A_0,
		out ushort A_1,
		out ushort A_2,
		out string A_3,
		out LicensedFunctions A_4,
		out LicenseTypes A_5,
		out DateTime A_6,
		out DateTime A_7,
		out ar A_8,
		out byte[] A_9)
	{
		A_0 = "";
		A_1 = j;
		A_2 = k;
		A_3 = "";
		A_4 = f();
		A_5 = g();
		A_6 = i;
		A_7 = h;
		A_8 = ar.b;
		A_9 = null;
	}
}
