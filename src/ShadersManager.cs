/*
 * Caps shader level of detail from the quality setting: High uses shaderLodHigh, and any other
 * setting uses shaderLodLow. The cap is applied to Shader.globalMaximumLOD and to the shader of
 * each material on every renderer in the scene. With listShadersDebug on, distinct shader names
 * are collected and logged.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShadersManager : MonoBehaviour {

    private int currentLOD = 200;

    List<string> shaderNames = new List<string>();

    private void setShadersLodLevel () {
        if (QualityManager.Instance.CurrentQuality == QualityManager.Quality.High) {
            currentLOD = SiSProperties.Instance.shaderLodHigh;
        }
        else {
            currentLOD = SiSProperties.Instance.shaderLodLow;
        }
        
        Shader.globalMaximumLOD = currentLOD;
        
        foreach (Transform t in FindObjectsOfType(typeof(Transform))) {
            if (t.renderer != null) {
                foreach (Material m in t.renderer.sharedMaterials) {
                    if (m != null) {
                        // maximumLOD belongs to the shader, so it affects every material that uses
                        // this shader.
                        m.shader.maximumLOD = currentLOD; 

                        // Contains keeps each name once, even when many materials share a shader.
                        if (SiSProperties.Instance.listShadersDebug && !shaderNames.Contains(m.shader.name)) {
                            shaderNames.Add(m.shader.name);
                        }
                    }
                }
            }
        }

        if (SiSProperties.Instance.listShadersDebug) {
            DisplayShaders ();
        }
    }

    private void DisplayShaders () {
        for (int i = 0; i < shaderNames.Count; i ++) {
            Debug.Log("Shader[" + i + "]: " + shaderNames[i]);     
        } 
    }
}
