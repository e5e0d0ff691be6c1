/*
 * Holds an initialized flag and a cached item that GetItem builds on first use, plus a helper that
 * draws a seeded random number.
 */
using UnityEngine;

public class BlackMarketRegulator : SingletonBase<BlackMarketRegulator>
{
  //
  //  Method
  //
  private BlackMarketRegulator()
  {
    _isInitialized = false;
  }

  public bool IsInitialized()
  {
    return _isInitialized;
  }

  public void SetSeed(int seed, int remainTime)
  {
    MakeItem();
    _isInitialized = true;
  }

  public TempItemInfo GetItem()
  {
    if (null == _makedItem)
    {
      MakeItem();
    }
    return _makedItem;
  }

  private void MakeItem()
  {
  }

  private int RandomValue(int seed, int min, int max)
  {
    //! Random Seed 설정 백업
    int backup = Random.seed;
    // Uses the seed for one draw, then puts the saved seed back. The same seed and range always
    // give the same value, and max is exclusive, so 0 and 5 give 0 to 4.
    int makeResult = 0;

    //! Server와 Seed를 맞춘후 Randoming
    Random.seed = seed;
    makeResult = Random.Range(min, max);

    //! Backup Random Seed Setting
    Random.seed = backup;

    return makeResult;
  }

  public void RefreshItem()
  {
  }

  private void HandleUpdate()
  {
  }

  //
  //  field
  //
  private bool _isInitialized;
  private TempItemInfo _makedItem;
};
