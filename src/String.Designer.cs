namespace AdultSlicer {
    using System;
    
    
    /// <summary>
    ///   ローカライズされた文字列などを検索するための、厳密に型指定されたリソース クラスです。
    /// </summary>
    // このクラスは StronglyTypedResourceBuilder クラスが ResGen
    // または Visual Studio のようなツールを使用して自動生成されました。
    // メンバーを追加または削除するには、.ResX ファイルを編集して、/str オプションと共に
    // ResGen を実行し直すか、または VS プロジェクトをビルドし直します。
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class String {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal String() {
        }
        
        /// <summary>
        ///   このクラスで使用されているキャッシュされた ResourceManager インスタンスを返します。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("AdultSlicer.String", typeof(String).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   厳密に型指定されたこのリソース クラスを使用して、すべての検索リソースに対し、
        ///   現在のスレッドの CurrentUICulture プロパティをオーバーライドします。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   &apos;クリア&apos; に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string BtnClear {
            get {
                return ResourceManager.GetString("BtnClear", resourceCulture);
            }
        }
        
        /// <summary>
        ///   検索 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string BtnSearch {
            get {
                return ResourceManager.GetString("BtnSearch", resourceCulture);
            }
        }
        
        /// <summary>
        ///   设置 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string Btn設定 {
            get {
                return ResourceManager.GetString("Btn設定", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &apos;お気に入り度の多い順&apos; に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string FavoriteDesc {
            get {
                return ResourceManager.GetString("FavoriteDesc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   软件社 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string Caltenex {
            get {
                return ResourceManager.GetString("Caltenex", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &apos;長時間の順&apos; に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string LengthDesc {
            get {
                return ResourceManager.GetString("LengthDesc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   加载中 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string Loading {
            get {
                return ResourceManager.GetString("Loading", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &apos;最近見た順&apos; に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string PlayTimeASC {
            get {
                return ResourceManager.GetString("PlayTimeASC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &apos;最近見た順(逆)&apos; に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string PlayTimeDesc {
            get {
                return ResourceManager.GetString("PlayTimeDesc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &apos;登録日時の古い順&apos; に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string RegisterTimeAsc {
            get {
                return ResourceManager.GetString("RegisterTimeAsc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &apos;登録日時の新しい順&apos; に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string RegisterTimeDesc {
            get {
                return ResourceManager.GetString("RegisterTimeDesc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &apos;再生回数の少ない順&apos; に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string TimesASC {
            get {
                return ResourceManager.GetString("TimesASC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &apos;再生回数の多い順&apos; に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string TimesDesc {
            get {
                return ResourceManager.GetString("TimesDesc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &apos;タイトル順&apos; に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string TitleASC {
            get {
                return ResourceManager.GetString("TitleASC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &apos;タイトル逆順&apos; に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string TitleDesc {
            get {
                return ResourceManager.GetString("TitleDesc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   检索 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string TxbSearch {
            get {
                return ResourceManager.GetString("TxbSearch", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &apos;更新日時の古い順&apos; に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string UpdateASC {
            get {
                return ResourceManager.GetString("UpdateASC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &apos;更新日時の順&apos; に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string UpdateDesc {
            get {
                return ResourceManager.GetString("UpdateDesc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   しばらくお待ち下さい_ に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string WaitAMoment {
            get {
                return ResourceManager.GetString("WaitAMoment", resourceCulture);
            }
        }
    }
}
