/*
 * Keeps one stack of reusable effect objects per EffectType, so effects are recycled instead of
 * being created and destroyed each time. GetEffect pops a stored instance. When the stack is empty
 * or missing, it clones a new one through ResourceManager and parents it under
 * GameDatas.EffectPar. It always activates what it returns, while AddEffect deactivates and resets
 * the object and then pushes it back. For example, two GetEffect(Line) calls on an empty pool
 * build two lines; after one AddEffect(Line, …) the next GetEffect(Line) pops that same object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/*
 * 特效池（对象池）
 */
public class EffectPool
{
    //特效字典，存储特效类型和特效栈
    Dictionary<EffectType, Stack<GameObject>> dict = new Dictionary<EffectType, Stack<GameObject>>();//key是特效类型，Stack<GameObject>是一个池子，存放多个特效

    /// <summary>
    /// Private, so the only instance is the lazily made one behind Instance.
    /// </summary>
    private EffectPool() { }

    
    private static EffectPool _instance = null;
    public static EffectPool Instance//单例
    {
        get
        {
            // Created on the first access and reused on every later one.
            if (_instance == null)
            {
                _instance = new EffectPool();
            }
            return _instance;
        }
    }

    /*
     * 获取特效方法
     */
    public GameObject GetEffect(EffectType type)
    {
        GameObject effect = null;
        //检查字典是否已经存在key
        if (dict.ContainsKey(type))
        {
            //如果存在，获取key对应value池
            Stack<GameObject> stack = dict[type];//先寻找池子
            //检查stack池子是否为空
            if (stack.Count > 0)//说明里面有特效
            {
                //从池子中取出特效
                effect = stack.Pop();
            }
            else
            {
                //说明池子中没有存在特效，需要重新获取
                effect = GetEffectGoByType(type);
                
            }
        }
        else
        {
            //如果不存在，需要创建stack
            Stack<GameObject> stack = new Stack<GameObject>();
            //创建特效
            effect = GetEffectGoByType(type);
            //添加到字典中
            dict[type] = stack;
            
        }
        // Runs for popped and newly cloned objects alike, undoing the SetActive(false) done when
        // an effect was recycled.
        effect.SetActive(true);
        return effect;
    }

    /*
     * 回收特效到池子中
     */
    public void AddEffect(EffectType type,GameObject effect)
    {
        // GetEffect registers an empty stack the first time a type is requested, so effects
        // obtained from it come back through this branch and are reset before being stacked.
        if (dict.ContainsKey(type))//检查布尔值，先寻找池子
        {
            //初始化特效
            InitEffect(type, effect);

            //把特效添加到池子stack对应value中
            dict[type].Push(effect);
        }
        else//如果不存在对应池子，再执行
        {
            //如果不存在，创建池子stack
            Stack<GameObject> stack = new Stack<GameObject>();
            //添加到stack里面
            stack.Push(effect);
            //再把stack添加到字典里
            dict[type] = stack;
        }
    }

    /**
     * 初始化特效
     */
    private void InitEffect(EffectType type, GameObject effect)//在回收的时候会调用
    {
        switch (type)
        {
            case EffectType.Line://线的特效
                InitLine(effect);//初始化线特效
                break;
            case EffectType.Gold://通关特效
                InitGold(effect);
                break;
        }
    }

    /**
     * 初始化线
     */
    void InitLine(GameObject effect)
    {
        // Deactivated before pooling; GetEffect turns it back on when it is handed out again.
        effect.SetActive(false);//关闭线特效，回到对象池中
        LineRenderer line = effect.GetComponent<LineRenderer>();
        //将线的点设置为空
        line.SetPositions(new Vector3[] { });
    }

    /**
     * 初始化通关特效
     */
    void InitGold(GameObject effect)
    {
        effect.SetActive(false);
    }

    /**
     * 根据特效的类型，创建不同的特效预设体
     */
    private GameObject GetEffectGoByType(EffectType type)
    {
        GameObject effect =null;
        // Only Line and Gold have prefabs here, and each call clones a fresh instance rather than
        // sharing one.
        switch(type)
        {
            case EffectType.Line:
                effect =  ResourceManager.Instance.GetLineEffectPrefab();//创建线的特效
                break;
            case EffectType.Gold:
                effect = ResourceManager.Instance.GetGoldEffectPrefab();//创建通关特效
                break;
        }
        // New instances are parented here once; pooled ones keep that parent while they wait in
        // the stack.
        effect.transform.SetParent(GameDatas.EffectPar);
        return effect;
}


}
