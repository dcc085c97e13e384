/*
 * Immutable pair of a guest avatar's name and its file path, both fixed by the constructor and
 * only readable afterwards.
 */
using UnityEngine;

namespace TeenPatti.Data
{
public class GuestAvatarData {
	private string name_;
	private string fileName_;

	public GuestAvatarData (string name, string filePath) {
		name_ = name;
		fileName_ = filePath;
	}

	public string getName() {
		return name_;
	}

	public string getFileName() {
		return fileName_;
	}
}
}
