/*
 * Holds one area achievement reward entry: an item prefab key, a box count and a grade.
 */
using UnityEngine;
using UIConstants;

namespace WorldMap
{
    public struct AreaAchieveRewardItem
    {
        public int itemPathkey;//보상박스 아이템프랩
        public int itemCount;//보상박스 갯수
        public int itemGrade;
    }
}
