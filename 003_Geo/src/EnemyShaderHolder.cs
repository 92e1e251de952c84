/*
 * Resolves enemy shader variants by name and caches them in a static list shared by all callers,
 * so Shader.Find runs only on a cache miss. FindAlphaShader maps an opaque or cutout enemy shader
 * name to its alpha counterpart and then loads it through Find.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnemyShaderHolder{
	private const string ENEMY_SHADER_NAME="geo/chara/Enemy";
	private const string ENEMY_CUTOUT_SHADER_NAME="geo/chara/Enemy_Cutout";
	private const string ENEMY_ALPHA_SHADER_NAME="geo/chara/Enemy_Alpha";
	private const string ENEMY_CUTOUT_ALPHA_SHADER_NAME="geo/chara/Enemy_Cutout_Alpha";

	private static List<Shader> list_shader = new List<Shader>();

	public enum EnemyShaderType{
		 Enemy 
		,Enemy_Alpha 
		,Enemy_Cutout
		,Enemy_Cutout_Alpha
		,Invalid
	}
	private static string shader_name( EnemyShaderType _type ){
		string name = string.Empty;
		switch( _type ){
		case EnemyShaderType.Enemy: name = ENEMY_SHADER_NAME; break;
		case EnemyShaderType.Enemy_Alpha: name = ENEMY_ALPHA_SHADER_NAME; break;
		case EnemyShaderType.Enemy_Cutout: name = ENEMY_CUTOUT_SHADER_NAME; break;
		case EnemyShaderType.Enemy_Cutout_Alpha: name = ENEMY_CUTOUT_ALPHA_SHADER_NAME; break;
		default:
			break;
		}
		return name;
	}
	public static Shader Find( EnemyShaderType _type ){
		string _shader_name = shader_name( _type );
		// This is a linear search by name. A shader that Shader.Find cannot locate is never
		// cached, so it is looked up again on every call.
		Shader ret = list_shader.Find( delegate(Shader _tmp_shader){ return _tmp_shader.name == _shader_name; } );
		if( null == ret ) {
			ret = Shader.Find( _shader_name );
			if( null == ret )
				return null;
			list_shader.Add( ret );
		}
		return ret;
	}
	public static Shader FindAlphaShader( string _current_shader_name ){
		EnemyShaderType check_type = EnemyShaderType.Invalid;
		switch( _current_shader_name ) {
		case ENEMY_SHADER_NAME:
			check_type = EnemyShaderType.Enemy_Alpha;
			break;
		case ENEMY_CUTOUT_SHADER_NAME:
			check_type = EnemyShaderType.Enemy_Cutout_Alpha;
			break;
		// A name that is already an alpha variant, or any other shader, returns null.
		default:
			return null;
		}
		return Find( check_type );
	}
}
