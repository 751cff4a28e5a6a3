// Stand-in for the store's billing service: prices from billing-catalogue.txt (keyed by the part of a store id after its last dot); every purchase answers unpaid unless a test sets it paid.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static class Billing {
	static bool paid;
	static Dictionary<string, string> catalogue;
	static List<string> bought = new List<string>();

	// Only a test's own call sets it paid.
	public static void SetPaid(bool value) {
		paid = value;
		Debug.Log("Billing: SetPaid " + value);
	}

	// The catalogue's key of a store id: the part after its last dot.
	static string Key(string productId) {
		return productId.Substring(productId.LastIndexOf('.') + 1);
	}

	// Lines "key price", read once.
	static Dictionary<string, string> Catalogue() {
		if (catalogue != null) return catalogue;
		catalogue = new Dictionary<string, string>();
		string file = Path.Combine(AppContext.BaseDirectory, "billing-catalogue.txt");
		if (!File.Exists(file)) file = Path.Combine(Path.GetDirectoryName(typeof(Billing).Assembly.Location) ?? "", "billing-catalogue.txt");
		if (!File.Exists(file)) {
			Debug.Log("Billing: no catalogue at " + file);
			return catalogue;
		}
		foreach (string line in File.ReadAllLines(file)) {
			string[] parts = line.Trim().Split(new char[] { ' ', '\t' }, 2, StringSplitOptions.RemoveEmptyEntries);
			if (parts.Length == 2) catalogue[parts[0]] = parts[1].Trim();
		}
		return catalogue;
	}

	public static Dictionary<string, string> QueryProducts(string[] productIds) {
		Dictionary<string, string> found = new Dictionary<string, string>();
		foreach (string id in productIds) {
			string price;
			if (id != null && Catalogue().TryGetValue(Key(id), out price)) found[id] = price;
		}
		Debug.Log("Billing: QueryProducts " + string.Join(", ", productIds) + " -> " + found.Count + " found");
		return found;
	}

	public static void Purchase(string productId, Action<string, bool, string> done) {
		string error = productId == null || !Catalogue().ContainsKey(Key(productId)) ? "unknown product" : paid ? null : "unpaid";
		if (error == null && !bought.Contains(productId)) bought.Add(productId);
		Debug.Log("Billing: Purchase " + productId + " -> " + (error ?? "paid"));
		if (done != null) done(productId, error == null, error);
	}

	public static void Restore(Action<List<string>> done) {
		List<string> ids = paid ? new List<string>(bought) : new List<string>();
		Debug.Log("Billing: Restore -> " + ids.Count + " product(s) " + string.Join(", ", ids));
		if (done != null) done(ids);
	}
}
