/*
 * Indexes project assets from a newline-separated Manifest text asset. Font prefabs go into fonts,
 * and other files go into a file-name-to-directory map used by the typed loaders. On the first
 * Init, all Texture2D assets are packed by a static TextureAtlasGenerator, which LoadTexture then
 * searches. Init must run before any loader.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace UniLib {
	public class FontInfo {
		public GameObject prefab;
		public int size;
		public string path;
	}

    public class Resources {
		public Dictionary<string, FontInfo> fonts = new Dictionary<string, FontInfo>();
		private static TextureAtlasGenerator atlasGenerator;
		private Dictionary<string, string> fileRes = new Dictionary<string, string>();


		public void Init () {
			var listOfFiles = UnityEngine.Resources.Load("Manifest", typeof(TextAsset)) as TextAsset;
			string[] parseFileReferences = listOfFiles.text.Split('\n');
			// The final split element is skipped, so the manifest is expected to end with a
			// newline.
			for (int i = 0; i < parseFileReferences.Length - 1; i++) {
				var ext = System.IO.Path.GetExtension(parseFileReferences[i]);

                if (!IsMetaFile(ext)) {
                    var fileName = System.IO.Path.GetFileName(parseFileReferences[i]);
                    var directoryName = System.IO.Path.GetDirectoryName(parseFileReferences[i]);

                    if (fileName.Contains("font@")) {
						var fontInfo = new FontInfo();
						fontInfo.path = directoryName;
						fontInfo.size = 48;
                        var prefab = UnityEngine.Resources.Load(directoryName + "/" + fileName.Replace(".prefab", "")) as GameObject;
                        if (prefab == null)
                            Log.Error("Prefab: " + directoryName + "/" + fileName.Replace(".prefab", "") + " doesn't exist");
						fontInfo.prefab = prefab;
						fonts[fileName.Replace("font@", "").Replace(".prefab", "")] = fontInfo;
					} else {
						// Keyed by file name with extension, so a name repeated in two directories
						// keeps only the later entry.
						fileRes[fileName] = directoryName;
					}
				}
			}

			// The generator is static, so atlases are built once and shared by all instances.
			if (atlasGenerator == null) {
				atlasGenerator = new TextureAtlasGenerator();
				atlasGenerator.Run(GetAllAssets<Texture2D>());
			}
		}

		public Texture LoadTexture(string textureName) {
			var atlases = atlasGenerator.GetAtlases();

			for (int i = 0; i < atlases.Length; i++) {
				for (int j = 0; j < atlases[i].texturesName.Count; j++) {
					// Matches on the file name without extension, so any directory or extension in
					// textureName is ignored.
					if (atlases[i].texturesName[j] == System.IO.Path.GetFileNameWithoutExtension(textureName)) {
						return new Texture(atlases[i].atlas) { clamp = atlases[i].rects[j], name = atlases[i].texturesName[j], material = atlases[i].material };
					}
				}
			}
			Debug.LogError("Couldn't find texture: " + textureName + ", make sure it's readable");
			return null;
		}

		public Texture2D GetTexture(string textureName) {
			return GetAsset<Texture2D>(textureName);
		}

		public Material GetMaterial(string MaterialComponentName) {
			return GetAsset<Material>(MaterialComponentName + ".mat");
		}

		public T[] GetAllAssets<T>()
			where T : class {
			var l = new List<T>();
			foreach (var file in fileRes) {
				// A failing entry is logged and skipped; only loads that produce a T are
				// collected.
				try {
					var assetPath = file.Value;
					// GetDirectoryName yields an empty string for a root-level file, which needs
					// no separator.
					if (file.Value != "")
						assetPath = assetPath + "/";
					var texture = UnityEngine.Resources.Load(assetPath + System.IO.Path.GetFileNameWithoutExtension(file.Key), typeof(T)) as T;
					if (texture != null)
						l.Add(texture);
				} catch {
					Debug.Log("Entry: " + file.Key);
				}
			}
			return l.ToArray();
		}

		T GetAsset<T>(string assetName)
			where T : class {
			try {
				// An unlisted name throws KeyNotFoundException, which is logged and turned into
				// null.
				var file = fileRes[assetName];
				if (file != "")
					file = file + "/";				
				return UnityEngine.Resources.Load(file + System.IO.Path.GetFileNameWithoutExtension(assetName), typeof(T)) as T;
			}
			catch (KeyNotFoundException) {
				Debug.LogError("Couldn't find asset: " + assetName);
				return default(T);
			}
		}	

        bool IsMetaFile(string extension) {
			return extension.Contains(".meta");
        }
    }
}
