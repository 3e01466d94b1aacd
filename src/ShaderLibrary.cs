/*
 * Looks up shaders by name and caches each hit. A name that is not found is logged, returns null
 * and is not cached, so it is looked up again on the next call.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShaderLibrary{
    Dictionary<string, Shader> shaders_;

    public ShaderLibrary()
    {
        shaders_ = new Dictionary<string, Shader>();
        // Warm up all shaders
        Shader.WarmupAllShaders();
	}

	public Shader Find(string name){
		Shader ret = null;

		if( shaders_.TryGetValue(name, out ret) == false ){		// ない場合はLibraryから探して登録.
			ret = Shader.Find(name);
			if( ret != null ){
				shaders_.Add(name, ret);
			} else {
				Debug.LogWarning("Not Found shader: "+name);			// ない場合は警告
			}
		}

		return ret;
	}
}
