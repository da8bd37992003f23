using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// [전투 오브젝트] 유닛의 Material Shader 관련 컴포넌트
/// </summary>
public class UnitShader : MonoBehaviour
{
	private bool m_enemy = false;
	private List<Material> _materialList = new List<Material>();

	private static List<Material> _materialListAll = new List<Material>();
	private static bool _IsUsingMaterialList = false;

	/// <summary>
	/// A new unit's Awake drops destroyed materials from the shared material list, and each unit
	/// removes its own materials when destroyed, so stale materials from earlier units do not linger in it.
	/// </summary>
	private void Awake()
	{
		_materialListAll.RemoveAll(m => m == null);
		SetMaterialList();
		SetDefaultValue();
	}

	private void OnDestroy()
	{
		for(int i = 0; i < _materialList.Count; i++)
			_materialListAll.Remove(_materialList[i]);
	}

	Color getRimColor()
	{
		if (m_enemy)
			return new Color(1.0f, 0.0f, 0.00f, 1.00f);
		return new Color(0.334f, 0.502f, 0.573f, 1.00f);
	}

	/// <summary>
	/// 기본 Shader의 기본 값으로 설정
	/// </summary>
	public void SetDefaultValue()
	{
		SetShader("Custom/UnitUnlitRimLight"); // 기본 쉐이더
		SetColor("_RimColor", getRimColor());	// Rim 컬러
		SetFloat("_ColorWeight", 0.6f);			// Rim 컬러 값
		SetFloat("_Thickness1", 0.5f);			// Rim 두께
		SetColor("_EdgeColor", new Color(1.0f, 0.25f, 0.0f, 1.0f));	// Edge 컬러
		SetFloat("_EdgeAlpha", 0.0f);			// Edge 값
	}

	/// <summary>
	/// Gray 의 기본 값으로 설정
	/// </summary>
	public void SetGrayValue()
	{
		SetColor("_RimColor", new Color(0.0f, 0.0f, 0.0f, 0.0f));	// Rim 컬러
		SetFloat("_ColorWeight", 0.25f);		// Rim 컬러 값
		SetFloat("_Thickness1", 0.25f);			// Rim 두께
		SetColor("_EdgeColor", new Color(0.0f, 0.0f, 0.0f, 0.0f));	// Edge 컬러
		SetFloat("_EdgeAlpha", 0.0f);			// Edge 값
	}

	public void SetMaterialList()
	{
		foreach(Renderer ren in gameObject.GetComponentsInChildren<Renderer>())
		{
			if (ren.material == null)
				continue;
			else if (!ren.material.shader.name.Contains("UnitSpecularAnimRimLight") &&
			         !ren.material.shader.name.Contains("UnitUnlitRimLight"))
					continue;
			
			// Re-finding the shader by its own name reassigns it on the instanced material that
			// ren.material returns, so each renderer keeps its own copy of the values.
			ren.material.shader = Shader.Find(ren.material.shader.name);
			_materialList.Add(ren.material);
			_materialListAll.Add(ren.material);
		}
	}

	/// <summary>
	/// Each material gets its own coroutine, so all of them flash together and each one restores
	/// the weight it had before the flash.
	/// </summary>
	public void SetHitColor()
	{
		_IsUsingMaterialList = true;

		for(int i = 0; i < _materialList.Count; i++)
			StartCoroutine(_SetHitColor(i));
	}

	private Dictionary<Material, int> _hitCount = new Dictionary<Material, int>();
	private Dictionary<Material, float> _hitWeight = new Dictionary<Material, float>();

	private IEnumerator _SetHitColor(int index)
	{
		// The current weight is saved before the first overlapping flash raises it to 2.0, and
		// restored 0.5 seconds after the last overlapping flash started.
		Material mat = _materialList[index];
		int count;
		if(!_hitCount.TryGetValue(mat, out count) || count == 0)
			_hitWeight[mat] = mat.GetFloat("_ColorWeight");
		_hitCount[mat] = count + 1;
		mat.SetFloat("_ColorWeight", 2.0f); // 시인성을 위해서 높은 값으로 설정
		
		yield return new WaitForSeconds(0.5f);
		
		_hitCount[mat] -= 1;
		if(_hitCount[mat] == 0)
			mat.SetFloat("_ColorWeight", _hitWeight[mat]);
	}

	/// <summary>
	/// The rim colour is reapplied here because SetDefaultValue ran in Awake while m_enemy was
	/// still false.
	/// </summary>
	public void SetEnemyShader()
	{
		m_enemy = true;
		SetColor("_RimColor", getRimColor());
	}

	// 쉐이더를 찾아서 설정
	public void SetShader(string shader_name)
	{
		var shader = Shader.Find(shader_name);
		for(int i = 0; i < _materialList.Count; i++)
			_materialList[i].shader = shader;
	}

	// 값을 설정
	public void SetFloat(string value_name, float value)
	{
		for(int i = 0; i < _materialList.Count; i++)
			_materialList[i].SetFloat(value_name, value);
	}

	// 색상을 설정
	public void SetColor(string value_name, Color color)
	{
		for(int i = 0; i < _materialList.Count; i++)
			_materialList[i].SetColor(value_name, color);
	}

	public static void ClearMaterialList()
	{
		_materialListAll.Clear();
		_IsUsingMaterialList = false;
	}

	/// <summary>
	/// This rebuilds each shader name from the base name plus a suffix. For example, a
	/// UnitUnlitRimLight material with _EdgeAlpha 0.8 and shadows on becomes
	/// "Custom/UnitUnlitRimLightEdge". The same material with shadows off becomes
	/// "Custom/UnitUnlitRimLightNoShadow".
	/// </summary>
	public static void EnableShadow(bool shadowOn)
	{
		_IsUsingMaterialList = true;

		for(int i = 0;i < _materialListAll.Count;i++)
		{
			string shaderName = "Custom/";
			if (_materialListAll[i].shader.name.Contains("UnitSpecularAnimRimLight"))
				shaderName += "UnitSpecularAnimRimLight";
			else
				shaderName += "UnitUnlitRimLight";

			if(shadowOn)
			{
				if (_materialListAll[i].GetFloat("_EdgeAlpha") > 0.5f)
					shaderName += "Edge";
			}
			else
			{
				shaderName += "NoShadow";
			}
			
			// Shader.Find runs only when the name actually changes.
			if(!_materialListAll[i].shader.name.Equals(shaderName))
				_materialListAll[i].shader = Shader.Find(shaderName);
		}
	}
}
