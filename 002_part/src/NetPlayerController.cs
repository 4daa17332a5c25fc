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
