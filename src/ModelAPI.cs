using System;
using System.Collections;

/// <summary>
/// A source of models for the lists: projects, shares or favourites.
/// </summary>
public interface ModelAPI
{
	IEnumerator GetModels(Action<ProModelData[], string, long, bool> action);
	IEnumerator DeleteModel(int ID, Action<bool> del);
}
