/*
 * Keeps the limited-time shop packages: for each package, its box name, shop item prefab and the
 * yearly window in which it is offered. Bought packages are tracked in two places, a
 * semicolon-joined cloud variable and the shop database, and an offer is shown only if neither
 * lists it. DateTime and TimeSpan fields are copied to and from hidden serializable fields in the
 * serialization callbacks, so the configured values survive saving.
 */
using UnityEngine;
using ProceduralToolkit;
using System.Collections.Generic;
using System;
using SIS;
using CloudOnce;
using AdvancedInspector;
using MiveRix;
using UnityEngine.UI;

public class ShopPackages : ScriptableSingleton<ShopPackages>, ISerializationCallbackReceiver
{
    /// <summary>
    /// none has value 0 and is never picked by GetRandomValidOffer.
    /// </summary>
    public enum Packages
    {
        none,
        starterPackage,
        winterpackage
    }

    [SerializeField] Packs _packConfig;

    [Serializable]
    class Packs : UDictionary<Packages, PackConfig>
    {
    }
    
    [Serializable]
    class PackConfig
    {
        public string BoxName;
        public IAPItem IAPPrefab;

        /// <summary>
        /// Unity does not serialize TimeSpan or DateTime, so OfferLength and OfferStart are
        /// mirrored in the hidden Internal fields by OnBeforeSerialize and OnAfterDeserialize.
        /// </summary>
        public TimeSpan OfferLength;
        [HideInInspector]
        public double OfferLengthInternal;
        [Help(HelpType.None, HelpPosition.Before, "Year does not matter")]
        public DateTime OfferStart;
        [HideInInspector]
        public long OfferStartInternal;
        
        [Inspect(Priority = 100)]
        public DateTime OfferEnd
        {
            get
            {
                return OfferStart.Add(OfferLength);
            }
        }
    }

    public static bool IsPackBoughtCloud(string packageName)
    {
        // PackageBought holds package names joined by semicolons, such as
        // "starterPackage;winterpackage"; empty entries are dropped before the lookup.
        List<string> packs = new List<string>(CloudVariables.PackageBought.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries));

        return packs.Contains(packageName);
    }

    public static bool IsPackBoughtCloud(Packages package)
    {
        string packageName = package.ToString();

        return IsPackBoughtCloud(packageName);
    }

    public static bool IsPackBoughtShop(Packages package)
    {
        return IsPackBoughtShop(package.ToString());
    }

    public static bool IsPackBoughtShop(string packageName)
    {
        return DBManager.isPurchased(packageName);
    }

    /// <summary>
    /// The name is added, and the cloud data saved, only when it is not yet in the list, so
    /// repeated calls add no duplicates.
    /// </summary>
    public static void SetPackBought(Packages package)
    {
        List<string> packs = new List<string>(CloudVariables.PackageBought.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries));
        
        string id = package.ToString();
        
        if (!packs.Contains(id))
        {
            packs.Add(id);
            
            CloudVariables.PackageBought = string.Join(";", packs.ToArray());
            Singleton<CloudManager>.Instance.Save();
        }
    }
    
    public string GetPackBoxName(Packages package)
    {
        return _packConfig[package].BoxName;
    }

    public bool OfferCanBeShown(string packageName)
    {
        // Enum.Parse throws an ArgumentException for a name that is not a member of Packages.
        return OfferCanBeShown((Packages)Enum.Parse(typeof(Packages), packageName));
    }

    public bool OfferCanBeShown(Packages package)
    {
        PackConfig config = _packConfig[package];
        DateTime start = config.OfferStart;
        
        // Only the month, day and time come from the configured start; the year is always the
        // current one. For example, a start of 1 Dec 10:00 with a 10-day length is offered from 1
        // Dec 10:00 to 11 Dec 10:00 of this year.
        DateTime offerStart = new DateTime(DateTime.Now.Year, start.Month, start.Day, start.Hour, start.Minute, start.Second);
        
        DateTime offerEnd = offerStart + config.OfferLength;
        
        return offerStart <= DateTime.Now &&
               DateTime.Now <= offerEnd &&
               !IsPackBoughtCloud(package) &&
               !IsPackBoughtShop(package);
    }    

    public IAPItem InstantiateIAPPrefab(string packageName)
    {
        Packages package =(Packages)Enum.Parse(typeof(Packages), packageName);
        
        return InstantiateIAPPrefab(package);
    }

    public IAPItem InstantiateIAPPrefab(Packages package)
    {        
        PackConfig config = _packConfig[package];

        // Returns a new instance of the prefab; if it has LocalizeMultiTexts, that component is
        // told which package the item shows.
        IAPItem item = Instantiate(config.IAPPrefab);
        
        LocalizeMultiTexts texts = item.GetComponent<LocalizeMultiTexts>();
        
        if ( texts != null )
        {
            texts.SetPackage(package);
        }

        return item;
    }
    
    public void OnBeforeSerialize()
    {
        foreach (KeyValuePair<Packages, PackConfig> pair in _packConfig)
        {
            // ToBinary keeps the DateTime's kind as well as its ticks, and the length is stored as
            // total seconds; OnAfterDeserialize reverses both steps.
            pair.Value.OfferStartInternal = pair.Value.OfferStart.ToBinary();
            pair.Value.OfferLengthInternal = pair.Value.OfferLength.TotalSeconds;
        }
    }

    public void OnAfterDeserialize()
    {
        foreach (KeyValuePair<Packages, PackConfig> pair in _packConfig)
        {
            pair.Value.OfferStart = DateTime.FromBinary(pair.Value.OfferStartInternal);
            pair.Value.OfferLength = TimeSpan.FromSeconds(pair.Value.OfferLengthInternal);
        }
    }
    
    public Packages GetRandomValidOffer()
    {
        Array values = Enum.GetValues(typeof(Packages));

        List<Packages > validValues = new List<Packages>();
        
        foreach(var value in values)
        {
            Packages package = (Packages)value;
            
            // Skips none and starterPackage, so of the current members only winterpackage can be
            // offered here.
            if ((int) package > 0 && package != Packages.starterPackage && OfferCanBeShown(package))
            {
                validValues.Add(package);
            }
        }
        
        // Returns none when no package is in its window and still unbought.
        if (validValues.Count == 0)
        {
            return Packages.none;
        }

        return validValues.GetRandom();
    }
}
