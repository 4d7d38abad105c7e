/*
 * Keeps a ring of up to DataMax backlog entries, each pairing a Message with a binary snapshot of
 * the global save data taken when the entry was added. SetData(Message) saves and serializes the
 * game state, advances the ring and stores both parts; the string overload first fills a single
 * reused Message. ExistData copies one slot into the gbalBytes scratch buffer and checks that it
 * decodes. LoadData then decodes that same scratch buffer into the live global data, so ExistData
 * has to run first for the intended slot.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using static Qualalin.Adv.AdvScript.Data;
using Qualalin.Game;
using Qualalin.Util;

namespace Qualalin.Adv2
{
public class Adv2BacklogBase : Adv2ClassBase
{
    /// <summary>
    /// Ring capacity: both datas and dataBuff are sized for this many entries, and dataCount is
    /// capped at it.
    /// </summary>
    public const int DataMax = 200;
    public const string DataName = "選択肢";

    [SerializeField]
    private int dataIndex = -1;

    public int DataIndex { get { return this.dataIndex; } }

    /// <summary>
    /// Flat snapshot store of DataMax slots, each GlobalSaveDataSize bytes long; slot k starts at
    /// byte k * GlobalSaveDataSize.
    /// </summary>
    private byte[] dataBuff;

    [SerializeField]
    private int dataCount;

    public int DataCount { get { return this.dataCount; } }

    [SerializeField]
    private Adv2Engine.ScriptInf scriptInf;

    [SerializeField]
    private List<Message> datas;

    public List<Message> Datas { get { return this.datas; } }

    [SerializeField]
    private PrjGlobalSaveData tmpGbal;

    private byte[] gbalBytes;

    /// <summary>
    /// Single Message reused by SetData(string) for every text-only entry instead of allocating one
    /// per call.
    /// </summary>
    private Message cmntmsg;

    protected override void InitAwake(){
        this.dataBuff = new byte[QualalinGame.Instance.GlobalSaveDataSize * DataMax];
        this.datas    = new List<Message>(DataMax);
        for(int i=0;i<DataMax;i++){
            this.datas.Add(new Message());
        }
        this.gbalBytes = new byte[QualalinGame.Instance.GlobalSaveDataSize];
        this.cmntmsg   = new Message();
        // Each argument list gets exactly one element so that SetData(string) can assign index 0
        // without adding.
        cmntmsg.argument.Add("");
        cmntmsg.argument_en.Add("");
        cmntmsg.argument_tw.Add("");

        // Init runs after every buffer exists, because it clears dataBuff and each datas element.
        this.Init();
        base.InitAwake();
    }

    public override void Init(){
        // dataIndex -1 means the ring is empty; the first SetData increments it to slot 0.
        this.dataIndex = -1;
        this.dataCount = 0;
        this.scriptInf.Set(-2,"","");
        System.Array.Clear(this.dataBuff,0,this.dataBuff.Length);
        for(int i=0;i<DataMax;i++){
            this.datas[i].Clear();
        }
    }

    public bool SetData(string szFunction){
        cmntmsg.function = szFunction;
        if(szFunction == "巻き戻し"){
            cmntmsg.argument[0]    = "－巻き戻し－";
        } else {
            cmntmsg.argument[0]    = szFunction;
        }
        Language language          = this.transform.root.gameObject.GetComponent<Adv2Engine>().language;
        cmntmsg.argument_en[0]     = language?.GetWord(cmntmsg.argument[0],Language.Mode.En);
        cmntmsg.argument_tw[0]     = language?.GetWord(cmntmsg.argument[0],Language.Mode.Tw);
        cmntmsg.name = "";
        cmntmsg.msgidx = -1;
        cmntmsg.voice = "";
        cmntmsg.vid = "VID_NON";
        cmntmsg.value = "";
        cmntmsg.said = "";
        return this.SetData(cmntmsg);
    }

    public bool SetData(Message cMessage){
        // The global data is brought up to date before serializing, so the snapshot reflects the
        // moment the entry is added.
        QualalinGame.Instance.gbal.note.loadmode = Process.thisMode;
        QualalinGame.Instance.SavePreprocess();
        Adv2Engine.Instance.GbalSave();
        // If serialization fails, nothing in the ring changes and false is returned.
        if(QualalinGame.WriteBinaryData(QualalinGame.Instance.gbal,out byte[] tmpBuff)){
            // Wraps the write position: after slot 199 the next entry overwrites slot 0, the
            // oldest once the ring is full.
            if(++this.dataIndex>=DataMax){
                this.dataIndex = 0;
            }
            // dataCount grows by one per entry until it reaches DataMax and then stays there, e.g.
            // the 250th entry still leaves 200.
            if(++this.dataCount>=DataMax){
                this.dataCount=DataMax;
            }
            this.datas[this.dataIndex].ValueCopy(cMessage);
            // The slot is zeroed before copying, so a snapshot shorter than GlobalSaveDataSize
            // leaves no bytes from the entry it overwrites; a longer one would make Array.Copy
            // throw.
            System.Array.Clear(this.dataBuff,this.dataIndex*QualalinGame.Instance.GlobalSaveDataSize,QualalinGame.Instance.GlobalSaveDataSize);
            System.Array.Copy(tmpBuff,0,this.dataBuff,this.dataIndex*QualalinGame.Instance.GlobalSaveDataSize,tmpBuff.Length);
            this.scriptInf.Set(QualalinGame.Instance.gbal.adv2.scriptInf.msgIdx,QualalinGame.Instance.gbal.adv2.scriptInf.scriptName,QualalinGame.Instance.gbal.adv2.scriptInf.value);
            return(true);
        }
        return(false);
    }

    public bool ExistData(int iDataIndex){
        if(iDataIndex < 0){
            return(false);
        }
        // Only negative indexes are rejected here; an index of DataMax or more makes Array.Copy
        // throw. The decode into tmpGbal serves only as a validity check, and gbalBytes keeps the
        // slot's bytes for LoadData.
        System.Array.Copy(this.dataBuff,QualalinGame.Instance.GlobalSaveDataSize * iDataIndex,this.gbalBytes,0,this.gbalBytes.Length);
        return(QualalinGame.ReadBinaryData<PrjGlobalSaveData>(this.gbalBytes,ref this.tmpGbal));
    }

    public bool LoadData(int iDataIndex){
        if(iDataIndex < 0){
            return(false);
        }
        // Decodes whatever gbalBytes currently holds, i.e. the slot last copied by ExistData;
        // iDataIndex is only checked for sign.
        return(QualalinGame.ReadBinaryData<PrjGlobalSaveData>(this.gbalBytes,ref QualalinGame.Instance.gbal));
    }
}
}
