/*
 * Keeps the game's display text in one static map from string ids to English text; SetLanguage
 * fills it and GetText reads it. Most ids are the ToString() names of enum members from
 * ScenarioInfo, ComponentType and AttributeType, so callers localize an enum value by passing its
 * name. An _info suffix marks the longer description of a component or attribute. Until
 * SetLanguage has run, the map is empty and GetText returns each id unchanged.
 */
using System.Collections.Generic;

public class Localization {
    /// <summary>
    /// Each member needs a case in Initialize, because a value without one leaves the map empty
    /// after Clear.
    /// </summary>
    public enum Language {
        EN // English
    }

    // Localized text strings
    static private Dictionary<string, string> idToValueMap = new Dictionary<string, string>();

    static private void Initialize(Language language) {
        // Clearing first drops every entry of the previous language, so a key defined by only one
        // language cannot survive a switch.
        idToValueMap.Clear();
        switch(language) {
            case Language.EN: LoadEN();
            break;
        }
    }

    /// <summary>
    /// Can be called again to switch languages; each call rebuilds the whole map.
    /// </summary>
    static public void SetLanguage(Language language) {
        Initialize(language);
    }

    /// <summary>
    /// Falls back to the id itself, so GetText("Unknown") returns "Unknown" and a missing entry
    /// shows the raw key instead of failing.
    /// </summary>
    static public string GetText(string id) {
        if(idToValueMap.ContainsKey(id)) {
            return idToValueMap[id];
        }
        return id;
    }

    /// <summary>
    /// Indexer assignments add or overwrite, so if two enums share a member name, the later line
    /// wins for that key.
    /// </summary>
    static private void LoadEN() {
        idToValueMap["OutOfSpec"] = "Out of Spec!";
        idToValueMap["Failed"] = "GREAT FAILURE";
        idToValueMap["Success"] = "GREAT SUCCESS";
        idToValueMap["TankFull"] = "TANK FULL!";
        idToValueMap["TimeUp"] = "TIME'S UP";
        idToValueMap["HighScores"] = "HIGH SCORES";

        // Keys follow enum member names, so renaming a member changes its key, and its text then
        // falls back to the raw name.
        idToValueMap[ScenarioInfo.DifficultyLevel.Easy.ToString()] = "EASY";
        idToValueMap[ScenarioInfo.DifficultyLevel.Medium.ToString()] = "MEDIUM";
        idToValueMap[ScenarioInfo.DifficultyLevel.Hard.ToString()] = "HARD";
        // Several scenarios share a grade name and differ only by the leading number; scenarios 1,
        // 3, 5 and 6 all read US Regular Conventional.
        idToValueMap[ScenarioInfo.ScenarioId.Scenario1.ToString()] = "1. US Regular Conventional";
        idToValueMap[ScenarioInfo.ScenarioId.Scenario2.ToString()] = "2. US RFG Regular";
        idToValueMap[ScenarioInfo.ScenarioId.Scenario3.ToString()] = "3. US Regular Conventional";
        idToValueMap[ScenarioInfo.ScenarioId.Scenario4.ToString()] = "4. US RFG Premium";
        idToValueMap[ScenarioInfo.ScenarioId.Scenario5.ToString()] = "5. US Regular Conventional";
        idToValueMap[ScenarioInfo.ScenarioId.Scenario6.ToString()] = "6. US Regular Conventional";
        idToValueMap[ScenarioInfo.ScenarioId.Scenario7.ToString()] = "7. US RFG Premium";
        idToValueMap[ScenarioInfo.ScenarioId.Scenario8.ToString()] = "8. US RFG Premium";
        idToValueMap[ScenarioInfo.ScenarioId.Scenario9.ToString()] = "9. US RFG Premium";

        // These are the short names of the blending components. Their descriptions below reuse the
        // same key plus _info.
        idToValueMap[ComponentType.Toluene.ToString()] = "Toluene";
        idToValueMap[ComponentType.LightStraightRun.ToString()] = "Light Straight Run";
        idToValueMap[ComponentType.LightFCC.ToString()] = "Light FCC";
        idToValueMap[ComponentType.Isomerate.ToString()] = "Isomerate";
        idToValueMap[ComponentType.Ethanol.ToString()] = "Ethanol";
        idToValueMap[ComponentType.NButane.ToString()] = "n-butane";
        idToValueMap[ComponentType.ETBE.ToString()] = "ETBE";
        idToValueMap[ComponentType.MTBE.ToString()] = "MTBE";
        idToValueMap[ComponentType.Alkylate.ToString()] = "Alkylate";
        idToValueMap[ComponentType.FCC.ToString()] = "FCC (Full Range)";

        // Description keys are built by concatenation, so a caller must append exactly _info to
        // the member name to find them.
        idToValueMap[ComponentType.Toluene.ToString() + "_info"] = "Aromatic hydrocarbon with a very high octane rating, which makes it a great anti-knock agent. Obtainable as a product from catalytic reforming.";
        idToValueMap[ComponentType.LightStraightRun.ToString() + "_info"] = "Gasoline product taken directly from crude oil distillation unit.";
        idToValueMap[ComponentType.LightFCC.ToString() + "_info"] = "Product of fluid catalytic cracking unit. Contains the lower boiling point gasoline components.";
        idToValueMap[ComponentType.Isomerate.ToString() + "_info"] = "Light isoparaffinic hydrocarbons with high octane rating. Straight chain paraffins are isomerized to branched paraffins with high octane rating.";
        idToValueMap[ComponentType.Ethanol.ToString() + "_info"] = "Ethanol is an oxygenate gasoline additive with good octane rating. Oxygenate provides added oxygen and improves the combustion in the engine.";
        idToValueMap[ComponentType.NButane.ToString() + "_info"] = "Light paraffin hydrocarbon. Good octane rating, high vapour pressure makes n-butane excellent component for increasing RVP.";
        idToValueMap[ComponentType.ETBE.ToString() + "_info"] = "Ethyl tert-Butyl Ether is an oxygenate gasoline additive used to boost octane rating in gasoline. Adds oxygen content to the fuel.";
        idToValueMap[ComponentType.MTBE.ToString() + "_info"] = "Methyl tert-Butyl Ether is an oxygenate gasoline additive similar to ETBE. Oxygen atom in MTBE helps reduce carbon monoxide and soot emissions.";
        idToValueMap[ComponentType.Alkylate.ToString() + "_info"] = "Mixture of saturated isoparaffins with high octane rating. Alkylation produces isoparaffins by combining an olefin with paraffinic hydrocarbon.";
        idToValueMap[ComponentType.FCC.ToString() + "_info"] = "Stabilized gasoline product from fluid catalytic cracking. Obtained from cracking heavy vacuum gas oil feedstock in the FCC.";

        // Attribute labels carry the unit that each value is shown in.
        idToValueMap[AttributeType.AKI.ToString()] = "Anti-Knocking Index (AKI)";
        idToValueMap[AttributeType.RVPkpa.ToString()] = "RVP (kPa)";
        idToValueMap[AttributeType.Oxygen.ToString()] = "Oxygen (wt-%)";
        idToValueMap[AttributeType.Sulfur.ToString()] = "Sulfur (wt-ppm)";
        idToValueMap[AttributeType.Aromatics.ToString()] = "Aromatics (vol-%)";
        idToValueMap[AttributeType.Olefins.ToString()] = "Olefins (vol-%)";
        idToValueMap[AttributeType.Benzene.ToString()] = "Benzene (vol-%)";

        // Each description here pairs with the attribute label above through its _info key.
        idToValueMap[AttributeType.AKI.ToString() + "_info"] = "Average of RON and MON: (RON+MON) / 2. Describes gasoline’s ability to resist self-ignition under high pressure and temperature.";
        idToValueMap[AttributeType.RVPkpa.ToString() + "_info"] = "Acronym of Reid Vapor Pressure. RVP is used to describe vapor pressure of gasoline at 37.8 °C. Higher RVP equals more volatile gasoline.";
        idToValueMap[AttributeType.Oxygen.ToString() + "_info"] = "The mass fraction of oxygen in the gasoline. Use of oxygenates adds oxygen to the gasoline. Extra oxygen improves combustion and lowers emissions.";
        idToValueMap[AttributeType.Sulfur.ToString() + "_info"] = "Mass fraction, milligrams per kilogram, of sulfur in gasoline. Combustion of sulfur in engines increases emissions and damages catalytic converters.";
        idToValueMap[AttributeType.Aromatics.ToString() + "_info"] = "Volume fraction of Aromatics in gasoline is restricted to inhibit formation of polycyclic aromatic hydrocarbons (PAH) and ultra-fine particles (UFP).";
        idToValueMap[AttributeType.Olefins.ToString() + "_info"] = "Olefin content in gasoline is restricted because olefins contribute 1,3-butadiene emissions and it also hinders gasoline oxidation stability.";
        idToValueMap[AttributeType.Benzene.ToString() + "_info"] = "Content of benzene in gasoline is restricted due to benzene being a carcinogen. Benzene also contributes to PAH emissions similar to other aromatics.";

        // Product grades are ComponentType members too, so their names share one key space with
        // the blending components.
        idToValueMap[ComponentType.UsRegularConventional.ToString()] = "US Regular Conventional";
        idToValueMap[ComponentType.UsRfgRegular.ToString()] = "US RFG Regular";
        idToValueMap[ComponentType.UsRfgPremium.ToString()] = "US RFG Premium";
    }
}
