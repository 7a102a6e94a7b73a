using System;
using UnityEngine;

// 球的状态
public enum BallState
{
  Start, Game, Die, End
}

// 球的类型
public enum BallType
{
  Player,
  AIer,
}

public enum ProsType {
  Null, Jump, SpeedDown, SpeedUp, SpeedHump, Gold
}

public enum GameState {
  Start, Game, Die, End
}

public enum Direction {
  Left, Right
}

public enum EffectType {
  Line, Gold
}

public enum UIType
{
  // 界面
  MainUI,
  StartUI,
  SelectSkinUI,
  GameUI,
  GameFailUI,
  GameSuccessUI,
  // 对话框
  LockNewSkinUI,
  GuideUI,
  CoinAniUi,
  //离线奖励
  GameOffLineUI,
  GameTurntableUI,
  GameSignUI,
}

public enum ScrollDir {
  Horizontal, Vertical
}

// 事件类型
public enum EventType
{
  BallSkinSelect,
  InitSkinScrollRectCenter,
  GetToEnd
}




namespace SimpleJson
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("simple-json", "1.0.0")]
    public interface IJsonSerializerStrategy
    {
        bool TrySerializeNonPrimitiveObject(object input, out object output);
        object DeserializeObject(object value, Type type);
    }
}
namespace Umeng
{
    public enum JSONNodeType
    {
        Array = 1,
        Object = 2,
        String = 3,
        Number = 4,
        NullValue = 5,
        Boolean = 6,
        None = 7,
    }

}
