/*
 * Declares shared enumerations for chest slots, game state, facing, collected items, answer
 * outcomes, rewards, shop currency, rooms, encounters, purchases, quests, chests and player race.
 */
using UnityEngine;


public enum ChestSlotStatus {empty, readyToOpenForFree, readyToOpenForGems, opening, opened}
public enum GameState {mainMenu, game}
public enum FacingDirections {none, Up, Down, Left, Right}
public enum CollectedItems {hellberries, bones, keys}
public enum AnswerOutcome {nothing, unlockRoom, reward, death}
public enum RewardType {none, chest, gold, gems, power, unlock}
public enum ShopCurrency {gold, gems, realMoney, advertisement}
public enum RoomType {enemy, boss, trap, special}
public enum SpecialEncounterType {treasure, merchant, options, unlocksAnotherRoom, quest}
public enum GoodsForPurchase {power, gems, gold, chest, openingChest, other}
public enum QuestType {kill, collect}
public enum ChestType {unspecified}
public enum PlayerRace {none, elf, goblin, spider}
/// <summary>
/// none and hidden share the value 0, so a stored value cannot tell them apart; notInicalized is 9.
/// </summary>
public enum RoomVisitState {none = 0, hidden = 0, unlocked = 1, processed = 2, treasureLooted = 3, notInicalized = 9}
/// <summary>
/// init and hasBeenEntered are both 0.
/// </summary>
public enum RoomFlags {init = 0, hasBeenEntered = 0, hasBeenReported = 1}
public enum SpecialEncounterReusage {alwaysAvailable, onceAvailable, usedOneTime, onlyOnce}
