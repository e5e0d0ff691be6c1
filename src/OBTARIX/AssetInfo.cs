namespace OBTARIX
{
	/// <summary>
	/// Asset path keys (effects, projectiles and sounds) that the P2P passives load and play. The
	/// numbers are the ones the matching AutoInvoke passives use for the same asset.
	/// </summary>
	public enum AssetInfo
	{
		ShieldShoot = 550129,									// AutoInvoke.Shield
		Passive_CenturionSuperShockWaveProcSkillSound = 450007,	// AutoInvoke.ShockWave
		PassivePurpleWormSound = 456000,						// AutoInvoke.PurpleWorm
		Generic_Sound2 = 456001,								// AutoInvoke.Pegasus, HammerlinCentrifugalForce
		Passive_NecroMagiProc1 = 455501,						// AutoInvoke.Drain (sound)
		Passive_SpencerCentrifugalForceProc1Effect = 567616,	// HammerlinCentrifugalForce.EffectAssetPathKey
		Passive_WarhammerAreaSmashEffect = 567881,				// AreaSmash._EffectPathKey
		Passive_WarhammerAreaSuperSmashEffect = 567882,			// AreaSuperSmash._EffectPathKey
		Passive_Shield_fooldProc1_Effect = 567883,				// AutoInvoke.Shield
		Passive_Shield_fooldProc1_Effect1 = 567884,				// AutoInvoke.Shield
		Passive_NecroMag_Proc1_Projectile_Effect = 567885,		// AutoInvoke.Drain
		Passive_SouloreCenturionSuperShockWaveProc1Effect = 567886,	// AutoInvoke.ShockWave
		Passive_Pegasus_fooldProc1_Effect = 567953,				// AutoInvoke.Pegasus
		Passive_Pegasus_fooldProc1_Effect1 = 567954,			// AutoInvoke.Pegasus (normal)
		Passive_Pegasus_fooldProc1_Effect2 = 567955,			// AutoInvoke.Pegasus (max)
		Passive_Purple_Rain_Trail_Effect = 568084,				// AutoInvoke.PurpleWorm
		Passive_Purple_Rain_Effect = 568085,					// AutoInvoke.PurpleWorm
	}
}
