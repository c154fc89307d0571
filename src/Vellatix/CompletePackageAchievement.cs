/*
 * Achieved when the package at PackageIndex reports as many passed levels as it has levels, for
 * example 12 of 12. An index past the package count logs an error naming this asset and returns
 * false.
 */
namespace Vellatix
{
    using System;
    using UnityEngine;

    public class CompletePackageAchievement : Achievement
    {
        public Int32 PackageIndex;

        public override Boolean Check()
        {
            return IsAllLevelsCompleteInPackage();
        }

        private Boolean IsAllLevelsCompleteInPackage()
        {
            if (PackageIndex < ProductInfo.Instance.packages.Length)
            {
                return ProductInfo.Instance.packages[PackageIndex].PassedLevel == ProductInfo.Instance.packages[PackageIndex].levels.Length;
            }

            Debug.LogError("Achievements. Wrong package index! " + this.name);
            return false;
        }
    }
}
