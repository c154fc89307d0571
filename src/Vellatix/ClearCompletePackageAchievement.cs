/*
 * Achieved when the package at PackageIndex has all its levels passed and every level in it is a
 * clear victory.
 */
namespace Vellatix
{
    using System;
    using UnityEngine;

    public class ClearCompletePackageAchievement : Achievement
    {
        public Int32 PackageIndex;

        public override Boolean Check()
        {
            return IsAllLevelsCompleteInPackage();
        }

        private Boolean IsAllLevelsCompleteInPackage()
        {
            // The package counts as fully passed only when PassedLevel equals its level count. An
            // index past the end and a package not fully passed (for example 9 of 10) both reach
            // the error log below and return false.
            if (PackageIndex < ProductInfo.Instance.packages.Length
                && ProductInfo.Instance.packages[PackageIndex].PassedLevel == ProductInfo.Instance.packages[PackageIndex].levels.Length)
            {
                foreach (var level in ProductInfo.Instance.packages[PackageIndex].levels)
                {
                    if (!level.IsClearVictory)
                    {
                        return false;
                    }
                }

                return true;
            }

            Debug.LogError("Achievements. Wrong package index! " + this.name);
            return false;
        }
    }
}
