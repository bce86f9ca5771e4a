using UnityEngine;

/// <summary>
/// Pooled objects are reused rather than destroyed, so every instance must follow this lifecycle.
/// </summary>
public interface IPoolObject 
{
    void Init();
    /// <summary>
    /// Set the type and basic configure of a prefab object
    /// </summary>
    void SetTypeAndSubId(PoolObjectCode code);
    void ResetParam();
    void BeforeRecyle();
    void Recyle();
    void Dispose();
    void SetActive(bool isActive);
}
public enum PoolObjectType
{
    Props_Life = 0,
    Props_RoadItem = 1,
    Props_LevelItem = 2,
}
/// <summary>
/// Supplies a fresh PoolObject for pools to use.
/// </summary>
public delegate PoolObject CreateHandle();
