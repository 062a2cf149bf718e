using System;
using System.Text;
using System.Reflection;
namespace ZALRIZA.Library.RFIDUtil
{
    /// <summary>
    /// OIDElement, 资源ID元素，定义存储在标签中所需要存储到RFID数据区中的元素
    /// </summary>
    public enum OIDElement
    {
        /// <summary>
        /// 标签UID
        /// </summary>
        UID, 
        /// <summary>
        /// 副本ID，为了保证文献级唯一，ISO28560-2推荐存储制造商唯一编号+制造商序列号，推荐使用GTIN编码
        /// </summary>
        PrimaryItemIdentifier,
        /// <summary>
        /// 内容简介，推荐为无分隔的15位ISSN+ 10位ISBN + 7位MARC主从关系代码
        /// </summary>
        ContentParameter,
        /// <summary>
        /// 单位代码及馆藏地标识，推荐使用CNMARC标准
        /// </summary>
        OwnerInstitution,
        /// <summary>
        /// 集内文件数/集内参与数，推荐使用MARC从属文献数据
        /// </summary>
        SetInformation,
        /// <summary>
        /// 应用类型代码，推荐使用标准9位一维码样式
        /// </summary>
        TypeOfUsage,
        /// <summary>
        /// 文献类型代码，推荐使用国图采编系统位置代码
        /// </summary>
        ShelfLocation,
        /// <summary>
        /// 媒体信息，推荐ONIX for Books 标准
        /// </summary>
        ONIXMediaformat,
        /// <summary>
        /// 标记信息，推荐MARC标准
        /// </summary>
        MarcMediaformat,
        /// <summary>
        /// 供货商，推荐参见十进制编码原则2001.1 +文献购置经费分割,例：C60.2200,D60.234
        /// </summary>
        SupplierIdentifier,
        /// <summary>
        /// 定单流水号，推荐附加格式为：GB/T2659-2000网络标准编码+文献流水号
        /// </summary>
        OrderNumber,
        /// <summary>
        /// 发起方信息，推荐参见十进制编码原则2001.2 +文献购置经费分割
        /// </summary>
        ILLBorrowingInstitution,
        /// <summary>
        /// ILL交易流水号，推荐附加格式为：GB/T2659-2000网络标准编码+交换流水号
        /// </summary>
        ILLBorrowingTransactionNumber,
        /// <summary>
        /// GTIN全球贸易项目代码，GTIN-14代码
        /// </summary>
        GS1ProductIdentifier,
        /// <summary>
        /// 保留字段，本地项目可用
        /// </summary>
        LocalDataA,
        /// <summary>
        /// 保留字段，本地项目可用
        /// </summary>   
        LocalDataB,
        /// <summary>
        /// 保留字段，本地项目可用
        /// </summary>
        LocalDataC,
        /// <summary>
        /// 书名，若与MARC不符，以MARC书名为准，以￤分隔
        /// </summary>
        Title,
        /// <summary>
        /// 出版商的ISBN或ISSN号(对应920区段)，不要带横线
        /// </summary>
        ProductIdentifier,
        /// <summary>
        /// 媒体介质，参见MARC格式609
        /// </summary>
        MediaFormat,
        /// <summary>
        /// 供货商阶段.
        /// </summary>
        SupplyChainStage,
        /// <summary>
        /// 供货商发票号
        /// </summary>
        SupplierInvoiceNumber,
        /// <summary>
        /// 书碼、条码号
        /// </summary>
        AlternativeItemIdentifier,
        /// <summary>
        /// 机构代码
        /// </summary>
        AlternativeOwnerLibraryIdentifier,
        /// <summary>
        /// 附件，多本书的情况，例如 1/2, 2/2
        /// </summary>
        SubsidiaryOfAnOwnerLibrary,
        /// <summary>
        /// ILL借阅者标识
        /// </summary>
        AlternativeILLBorrowingInstitution
    }

    /// <summary>
    /// TagUserData, 标签UserData
    /// </summary>
    [Serializable]
    public struct TagUserData
    {
        #region Member Variables
        /// <summary>
        /// 芯片ID
        /// </summary>
        private string uID;
        /// <summary>
        /// 应用类型代码，推荐使用标准9位一维码样式
        /// </summary>
        private byte aFI;
        /// <summary>
        /// 数据格式代码：使用赋予7-bit编码，区长约定
        /// </summary>
        private byte dSFID;
        /// <summary>
        /// 副本ID，为了保证文献级唯一，ISO28560-2推荐存储制造商唯一编号+制造商序列号，推荐使用GTIN编码
        /// </summary>
        private string primaryItemIdentifier;
        /// <summary>
        /// 内容简介，推荐为无分隔的15位ISSN+ 10位ISBN + 7位MARC主从关系代码
        /// </summary>
        private string contentParameter;
        /// <summary>
        /// 单位代码及馆藏地标识，推荐使用CNMARC标准
        /// </summary>
        private string ownerInstitution;
        /// <summary>
        /// 集内文件数/集内参与数，推荐使用MARC从属文献数据
        /// </summary>
        private string setInformation;
        /// <summary>
        /// 应用类型代码，推荐使用标准9位一维码样式
        /// </summary>
        private string typeOfUsage;
        /// <summary>
        /// 文献类型代码，推荐使用国图采编系统位置代码
        /// </summary>
        private string shelfLocation;
        /// <summary>
        /// 媒体信息，推荐ONIX for Books 标准
        /// </summary>
        private string oNIXMediaformat;
        /// <summary>
        /// 标记信息，推荐MARC标准
        /// </summary>
        private string marcMediaformat;
        /// <summary>
        /// 供货商，推荐参见十进制编码原则2001.1 +文献购置经费分割,例：C60.2200,D60.234
        /// </summary>
        private string supplierIdentifier;
        /// <summary>
        /// 定单流水号，推荐附加格式为：GB/T2659-2000网络标准编码+文献流水号
        /// </summary>
        private string orderNumber;
        /// <summary>
        /// 发起方信息，推荐参见十进制编码原则2001.2 +文献购置经费分割
        /// </summary>
        private string iLLBorrowingInstitution;
        /// <summary>
        /// ILL交易流水号，推荐附加格式为：GB/T2659-2000网络标准编码+交换流水号
        /// </summary>
        private string iLLBorrowingTransactionNumber;
        /// <summary>
        /// GTIN全球贸易项目代码，GTIN-14代码
        /// </summary>
        private string gS1ProductIdentifier;
        /// <summary>
        /// 保留字段，本地项目可用
        /// </summary>
        private string localDataA;
        /// <summary>
        /// 保留字段，本地项目可用
        /// </summary>   
        private string localDataB;
        /// <summary>
        /// 保留字段，本地项目可用
        /// </summary>
        private string localDataC;
        /// <summary>
        /// 书名，若与MARC不符，以MARC书名为准，以￤分隔
        /// </summary>
        private string title;
        /// <summary>
        /// 出版商的ISBN或ISSN号(对应920区段)，不要带横线
        /// </summary>
        private string productIdentifier;
        /// <summary>
        /// 媒体介质，参见MARC格式609
        /// </summary>
        private string mediaFormat;
        /// <summary>
        /// 供货商阶段.
        /// </summary>
        private string supplyChainStage;
        /// <summary>
        /// 供货商发票号
        /// </summary>
        private string supplierInvoiceNumber;
        /// <summary>
        /// 书碼、条码号
        /// </summary>
        private string alternativeItemIdentifier;
        /// <summary>
        /// 机构代码
        /// </summary>
        private string alternativeOwnerLibraryIdentifier;
        /// <summary>
        /// 附件，多本书的情况，例如 1/2, 2/2
        /// </summary>
        private string subsidiaryOfAnOwnerLibrary;
        /// <summary>
        /// ILL借阅者标识
        /// </summary>
        private string alternativeILLBorrowingInstitution;
        #endregion
        #region Properties

        /// <summary>
        /// 芯片ID
        /// </summary>
        public string UID
        {
            // A null field reads as an empty string, so callers never need a null check; the same
            // rule holds for every string property except SetInformation.
            get { return uID == null ? "" : uID; }
            set { this.uID = value; }
        }
        
        /// <summary>
        /// 应用类型代码，推荐使用标准9位一维码样式
        /// </summary>
        public byte AFI
        {
            // AFI is a byte with no null state, so an unset value reads as 0 and ToString always
            // prints it.
            get { return aFI; }
            set { this.aFI = value; }

        }

        /// <summary>
        /// 数据格式代码：使用赋予7-bit编码，区长约定
        /// </summary>
        public byte DSFID
        {
            // DSFID behaves like AFI: default 0, always present in the text dump.
            get { return dSFID; }
            set { this.dSFID = value; }
        }
        /// <summary>
        /// 副本ID，为了保证文献级唯一，ISO28560-2推荐存储制造商唯一编号+制造商序列号，推荐使用GTIN编码
        /// </summary>
        public string PrimaryItemIdentifier
        {
            // The setter stores the value unchanged, null included; trimming or length checks
            // against the tag data area must be done by the caller.
            get { return primaryItemIdentifier == null ? "" : primaryItemIdentifier; }
            set { primaryItemIdentifier = value; }
        }
        /// <summary>
        /// 内容简介，推荐为无分隔的15位ISSN+ 10位ISBN + 7位MARC主从关系代码
        /// </summary>
        public string ContentParameter
        {
            get { return contentParameter == null ? "" : contentParameter; }
            set { contentParameter = value; }
        }
        /// <summary>
        /// 单位代码及馆藏地标识，推荐使用CNMARC标准
        /// </summary>
        public string OwnerInstitution
        {
            get { return ownerInstitution == null ? "" : ownerInstitution; }
            set { ownerInstitution = value; }
        }
        /// <summary>
        /// 集内文件数/集内参与数，推荐使用MARC从属文献数据
        /// </summary>
        public string SetInformation
        {
            get
            {
                if (setInformation != null)
                {
                    // The stored value is split at half its length and rejoined with a slash, e.g.
                    // "0102" becomes "01/02" and "12" becomes "1/2". For an odd length the extra
                    // character goes to the second half, so "123" becomes "1/23". An empty string
                    // gives "/", not "1/1".
                    string s1 = setInformation.Substring(0, setInformation.Length / 2);
                    string s2 = setInformation.Substring(setInformation.Length / 2);
                    return String.Concat(s1, '/', s2);
                }
                else
                {
                    // An unset field reads as "1/1", meaning a single-part item, so callers and
                    // ToString always see a value here even when nothing was written.
                    return "1/1";
                }
            }
            // The setter stores the raw text without a slash, so reading back never returns what
            // was assigned once that holds a slash: assigning "1/2" reads back as "1/" + "/2"
            // (split at 1 of 3 characters) giving "1//2".
            set { setInformation = value; }
        }
        /// <summary>
        /// 应用类型代码，推荐使用标准9位一维码样式
        /// </summary>
        public string TypeOfUsage
        {
            get { return typeOfUsage == null ? "" : typeOfUsage; }
            set { typeOfUsage = value; }
        }
        /// <summary>
        /// 文献类型代码，推荐使用国图采编系统位置代码
        /// </summary>
        public string ShelfLocation
        {
            get { return shelfLocation == null ? "" : shelfLocation; }
            set { shelfLocation = value; }
        }
        /// <summary>
        /// 媒体信息，推荐ONIX for Books 标准
        /// </summary>
        public string ONIXMediaformat
        {
            get
            {
                return oNIXMediaformat == null ? "" : oNIXMediaformat;
            }
            set { this.oNIXMediaformat = value; }
        }
        /// <summary>
        /// 标记信息，推荐MARC标准
        /// </summary>
        public string MarcMediaformat
        {
            get { return marcMediaformat == null ? "" : marcMediaformat; }
            set { this.marcMediaformat = value; }
        }
        /// <summary>
        /// 供货商，推荐参见十进制编码原则2001.1 +文献购置经费分割,例：C60.2200,D60.234
        /// </summary>
        public string SupplierIdentifier
        {
            get { return supplierIdentifier == null ? "" : supplierIdentifier; }
            set { this.supplierIdentifier = value; }
        }
        /// <summary>
        /// 定单流水号，推荐附加格式为：GB/T2659-2000网络标准编码+文献流水号
        /// </summary>
        public string OrderNumber
        {
            get { return orderNumber == null ? "" : orderNumber; }
            set { this.orderNumber = value; }
        }

        /// <summary>
        /// 发起方信息，推荐参见十进制编码原则2001.2 +文献购置经费分割
        /// </summary>
        public string ILLBorrowingInstitution
        {
            get { return iLLBorrowingInstitution == null ? "" : iLLBorrowingInstitution; }
            set { this.iLLBorrowingInstitution = value; }
        }
        /// <summary>
        /// ILL交易流水号，推荐附加格式为：GB/T2659-2000网络标准编码+交换流水号
        /// </summary>
        public string ILLBorrowingTransactionNumber
        {
            get { return iLLBorrowingTransactionNumber == null ? "" : iLLBorrowingTransactionNumber; }
            set { this.iLLBorrowingTransactionNumber = value; }
        }
        /// <summary>
        /// GTIN全球贸易项目代码,GTIN-13:63 + 国际码 + 厂商识别代码 + 数字段；GTIN-14:两位指示符数字(0是通用代码，其余是特定代码为国际现场 31 速食货物)+ GTIN -13 + 校验码,推荐使用GTIN-14代码
        /// </summary>
        /// <remarks>
        /// GTIN-13:GTIN-13的前 2-3位数字代表生产厂商的国际代码，其余为生产商自定义数码和校验码。在使用该生产代码之前需向国家编码中心申请，每个生产厂商拥有唯一的生产代码和自定义数码
        /// 国际码数组
        ///  00-09 美国及加拿大 590 波兰
        ///  30 法国 595 马耳他
        ///  40-48 德国 600-601 南非
        ///  49 日本 608 巴林
        ///  50 英国(GS1 United Kingdom) 609 毛里求斯
        ///  520 希腊 611 摩洛哥
        ///  528 黎巴嫩 613 阿尔及利亚
        ///  535 马耳他 619 突尼斯
        ///  539 爱尔兰 622 埃及
        ///  560 葡萄牙 624 利比亚
        ///  569 冰岛 625 约旦
        ///  57 丹麦 626 伊朗
        ///  590 波兰 64 芬兰
        ///  594 罗马尼亚 690-695 中国
        ///  70 挪威 840-849 西班牙
        ///  729 以色列 850 古巴
        ///  73 瑞典 858 斯洛伐克共和国
        ///  754-755 加拿大 869 土耳其
        ///  76 瑞士 87 荷兰
        /// </remarks>
        public string GS1ProductIdentifier
        {
            get { return gS1ProductIdentifier == null ? "" : gS1ProductIdentifier; }
            set { this.gS1ProductIdentifier = value; }
        }
        /// <summary>
        /// 保留字段，本地项目可用
        /// </summary>
        public string LocalDataA
        {
            get { return localDataA == null ? "" : localDataA; }
            set { this.localDataA = value; }
        }
        /// <summary>
        /// 保留字段，本地项目可用
        /// </summary>  
        public string LocalDataB
        {
            get { return localDataB == null ? "" : localDataB; }
            set { this.localDataB = value; }
        }
        /// <summary>
        /// 保留字段，本地项目可用
        /// </summary>
        public string LocalDataC
        {
            get { return localDataC == null ? "" : localDataC; }
            set { this.localDataC = value; }
        }
        /// <summary>
        /// 书名，若与MARC不符，以MARC书名为准，以￤分隔
        /// </summary>
        public string Title
        {
            get { return title == null ? "" : title; }
            set { this.title = value; }
        }
        /// <summary>
        /// 出版商的ISBN或ISSN号(对应920区段)，不要带横线
        /// </summary>
        public string ProductIdentifier
        {
            get { return productIdentifier == null ? "" : productIdentifier; }
            set { this.productIdentifier = value; }
        }
        /// <summary>
        /// 媒体介质，参见MARC格式609
        /// </summary>
        public string MediaFormat
        {
            get { return mediaFormat == null ? "" : mediaFormat; }
            set { this.mediaFormat = value; }
        }
        /// <summary>
        /// 供货商阶段.
        /// </summary>
        public string SupplyChainStage
        {
            get { return supplyChainStage == null ? "" : supplyChainStage; }
            set { supplyChainStage = value; }
        }
        /// <summary>
        /// 供货商发票号
        /// </summary>
        public string SupplierInvoiceNumber
        {
            get { return supplierInvoiceNumber == null ? "" : supplierInvoiceNumber; }
            set { supplierInvoiceNumber = value; }
        }
        /// <summary>
        /// 书碼、条码号
        /// </summary>
        public string AlternativeItemIdentifier
        {
            get { return alternativeItemIdentifier == null ? "" : alternativeItemIdentifier; }
            set { alternativeItemIdentifier = value; }
        }
        /// <summary>
        /// 贵馆条码号
        /// </summary>
        public string AlternativeOwnerLibraryIdentifier
        {
            get { return alternativeOwnerLibraryIdentifier == null ? "" : alternativeOwnerLibraryIdentifier; }
            set { alternativeOwnerLibraryIdentifier = value; }
        }

        /// <summary>
        /// ILL通借通还标识
        /// </summary>
        public string SubsidiaryOfAnOwnerLibrary
        {
            get { return subsidiaryOfAnOwnerLibrary == null ? "" : subsidiaryOfAnOwnerLibrary; }
            set { subsidiaryOfAnOwnerLibrary = value; }
        }
        /// <summary>
        /// ILL借阅者标识
        /// </summary>
        public string AlternativeILLBorrowingInstitution
        {
            get { return alternativeILLBorrowingInstitution == null ? "" : alternativeILLBorrowingInstitution; }
            set { alternativeILLBorrowingInstitution = value; }
        }
        #endregion
        #region Override Object

        /// <summary>
        /// 重写toString
        /// </summary>
        /// <returns>
        /// 对象所包含布局信息的字符串
        /// </returns>
        public override string ToString()
        {
            // GetType on a struct gives TagUserData itself; reflection keeps the dump in step with
            // the property list, so a new public property is included without editing this method.
            Type t = this.GetType();
            StringBuilder st = new StringBuilder();
            st.Append("TagUserData:");
            // GetProperties returns public instance properties in no order the runtime guarantees,
            // so the field order of the dump should not be relied on for parsing.
            foreach (PropertyInfo pi in t.GetProperties())
            {
                // Only empty values are skipped. String getters map null to "", so unset strings
                // drop out, but AFI and DSFID always print (as "0" when unset) and SetInformation
                // always prints, "1/1" when unset. The getter runs twice per property, once for
                // this test and once for output.
                if (!String.IsNullOrEmpty(pi.GetValue(this, null).ToString()))
                   st.Append(string.Format("&{0}={1}", pi.Name, pi.GetValue(this, null)));
            }
            // The result looks like "TagUserData:&UID=E004&AFI=7&..."; values are not escaped, so
            // a value holding '&' or '=' makes the text ambiguous to split.
            return st.ToString();
        }
        #endregion
    }
}
