/*
 * Packs and unpacks an enemy server id laid out as size*100000 + modelId*100 + version, and
 * derives a species number size*1000 + modelId. For example, size 2, model 3 and version 0 give
 * server id 200300 and species 2003.
 */
using Geo.Common.Enemy;

public class EnemyID
{
	public EnemyID(int _enemy_id_server)
	{
		this.size = EnemyDefine.ToEnemySize(_enemy_id_server);
		// The middle three digits are the model and the last two are the version, so 200317 yields
		// model 3 and version 17.
		this.modelId = _enemy_id_server / 100 % 1000;
		this.version = _enemy_id_server % 100;
		this.enemyServerId = _enemy_id_server;
	}

	public EnemyID(EnemySize _size, int _modelId)
	{
		this.size = _size;
		this.modelId = _modelId;
		this.version = 0;
		this.enemyServerId = (int)this.size * 100000 + this.modelId * 100 + this.version;
	}

	public int modelId { get; private set; }

	public int version { get; private set; }

	public int enemyServerId { get; private set; }

	public EnemySize size { get; private set; }

	public int GetEnemyIDServer()
	{
		return this.enemyServerId;
	}

	public int GetSpecies()
	{
		return (int)this.size * 1000 + this.modelId;
	}

	public static bool Compare(EnemyID _a, EnemyID _b)
	{
		return _a.size == _b.size && _a.modelId == _b.modelId && _a.version == _b.version;
	}
}
