using Evmeno.DB.TableImporter;

namespace Evmeno.SDK.Purchase
{
    /// <summary>
    /// 인앱 DB 인터페이스입니다.
    /// </summary>
    public interface IDB_Inapp : ILibraryDataGroup<IInappData>
    {
        /// <summary>
        /// Returns every in-app entry; for one product use the keyed lookup.
        /// </summary>
        public IInappData[] GetDataArr_Func();

        /// <summary>
        /// Key 값으로 Inapp 데이터를 체크 후 리턴합니다.(반복문 사용X)
        /// </summary>
        public bool TryGetIInappData_Func(string _productID, out IInappData _iInappData);
    }
}
