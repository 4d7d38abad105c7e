/*
 * Defines the abstract base for debug menu entries, each carrying a name, caption, category,
 * control name and a lazily created list of child entries. The data members DeclareInstance,
 * Member, Option, Type, GetValue, SetValue, SetByte, ReturnType and Invoke pass the call on to the
 * IDebugMenuItemEntity, IDebugMenuItemSimple, IDebugMenuItemValue or IDebugMenuItemMethod
 * interface when the concrete subclass implements it. Otherwise they return null or do nothing. A
 * caller can hold any entry as DebugMenuItem and use every member without checking its concrete
 * type.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

using UnityEngine;

using Qualalin.Game.DebugMenu.Item;
using Qualalin.Game.DebugMenu.Member;

namespace Qualalin.Game.DebugMenu
{
    /**********
    * 
    * DebugMenuItem
    *
    * デバッグメニューの各要素を定義する抽象クラス
    *
    **********/
    public abstract class DebugMenuItem
    {
        /**********
        * protectedメンバ変数
        **********/
        protected List<DebugMenuItem> _item;


        /**********
        * 
        * publicメソッド
        *
        **********/
        /**********
        * @brief 子アイテムの取得処理
        *
        * @return 子アイテムのリスト
        **********/
        public virtual List<DebugMenuItem> Item { get
            {
                // The list is created on first read and stored, so Item never returns null and
                // items added to it persist. Assigning null through the setter is allowed, and the
                // next read replaces it with a fresh empty list.
                return this._item ?? (this._item = new List<DebugMenuItem>());
            }
            set
            {
                this._item = value;
            }
        }

        /**********
        * @brief アイテム名の取得処理
        *
        * @return アイテム名
        **********/
        public virtual string Name
        {
            get; protected set;
        }
        
        /**********
        * @brief キャプションの取得処理
        *
        * @return キャプション
        **********/
        public virtual string Caption
        {
            get; protected set;
        }
        
        /**********
        * @brief カテゴリータイプの取得処理
        *
        * @return カテゴリータイプ
        **********/
        public virtual DebugMenuItemCategory ItemCategory
        {
            get; protected set;
        }
        
        /**********
        * @brief コントロールの取得処理
        *
        * @return コントロール
        **********/
        public virtual string ControlName
        {
            // Unlike Name, Caption and ItemCategory, this has a public setter. DebugMenuItemSelect
            // compares it with strings such as "IntBox", "ByteBox", "CheckBox" and "DropDown" to
            // pick which display update applies.
            get; set;
        }
        
        /**********
        * @brief コンポーネントインスタンスの取得処理
        *
        * @return コンポーネントインスタンス
        **********/
        public virtual object DeclareInstance
        {
         // Interface
            get
            {
                // Entries that do not implement IDebugMenuItemEntity yield null. The protected
                // setter below discards what is assigned, so this getter is the only source of the
                // value.
                return (this is IDebugMenuItemEntity ? (this as IDebugMenuItemEntity).DeclareInstance : null);
            }
            protected set
            {
            }
        }
        
        /**********
        * @brief メンバーメタデータの取得処理
        *
        * @return メンバーメタデータ
        **********/
        public virtual DebugMenuMemberMetadata Member
        {
         // Interface
            get
            {
                // Like DeclareInstance, this returns null unless the entry implements
                // IDebugMenuItemEntity.
                return (this is IDebugMenuItemEntity ? (this as IDebugMenuItemEntity).Member : null);
            }
        }
        
        /**********
        * @brief オプションの取得処理
        *
        * @return オプション
        **********/
        public virtual DebugMenuItemAttributeOption Option
        {
         // Interface
            get
            {
                return (this is IDebugMenuItemEntity ? (this as IDebugMenuItemEntity).Option : null);
            }
        }
        
        /**********
        * @brief 型情報の取得処理
        *
        * @return 型情報
        **********/
        public virtual Type Type
        {
         // Interface
            get
            {
                // Type is taken from IDebugMenuItemSimple, not from IDebugMenuItemEntity like the
                // three members above, so an entry needs that interface for DropDown handling to
                // work.
                return (this is IDebugMenuItemSimple ? (this as IDebugMenuItemSimple).Type : null);
            }
            protected set
            {
            }
        }

        /**********
        * @brief 戻り値Typeの取得処理
        *
        * @return 戻り値Type
        **********/
        public virtual Type ReturnType()
        {
            // This is null both when there is no member metadata and when Member.Info is not a
            // MethodInfo, such as a field or property, because the as cast yields null and ?.
            // stops there.
            return this.Member != null ? (this.Member.Info as MethodInfo)?.ReturnType : null;
        }

        /**********
        * @brief データの取得処理
        *
        * @return 値
        **********/
        public virtual object GetValue()
        {
            // Entries without IDebugMenuItemValue return null, and SetValue and SetByte below
            // silently do nothing for them.
            return this is IDebugMenuItemValue ? (this as IDebugMenuItemValue).GetValue() : null;
        }
        
        /**********
        * @brief データの設定処理
        *
        * @param value 値
        **********/
        public virtual void SetValue(object value)
        {
            (this as IDebugMenuItemValue)?.SetValue(value);
        }
        
        /**********
        * @brief ビットデータの設定処理
        *
        * @param value ビットデータ
        **********/
        public virtual void SetByte(int value)
        {
            (this as IDebugMenuItemValue)?.SetValue(value);
        }
        
        /**********
        * @brief メソッド呼び出し処理
        *
        * @param arg メソッド呼び出し引数
        **********/
        public virtual object Invoke(object[] arg)
        {
            // The argument array is passed on unchanged (DebugMenuItemSelect passes null). Entries
            // that do not implement IDebugMenuItemMethod return null without invoking anything.
            return this is IDebugMenuItemMethod ? (this as IDebugMenuItemMethod).Invoke(arg) : null;
        }
    }
}
