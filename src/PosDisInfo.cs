/*
 * Loads a store's POS discount definitions through tc_posdiscountBL, choosing one query by
 * discount type at construction. Type 1 fills SpData, 2 MpData, 3 TpData and 4 SkuData, and any
 * other value, including the default 0, fills AllTypeData. Each type fills only its own dataset,
 * so the other accessors return null. The POS-id constructor passes the id to the type 1 and 2
 * queries.
 */
using System;
using System.Data;
using pos.ClientDataModel;
using pos.ClientLogic;

namespace pos.ClientEntity
{
    public class PosDisInfo
    {
        private int _disType = 0;
        private String _storeId = String.Empty;
        private string _tempPosId = string.Empty;
        /// <summary>
        /// At most one of these five datasets is loaded per instance; the rest stay null.
        /// </summary>
        private tc_posdiscountData _alltypeData = null;
        private tc_posdiscountData _spData = null;
        private tc_posdiscountData _mpData = null;
        private tc_posdiscountData _tpData = null;
        private TDefPosDisSkuData _skuData = null;

        public PosDisInfo(string store)
        {
            _storeId = store;
            LoadData();
        }

        public PosDisInfo(string store, int type)
        {
            _storeId = store;
            _disType = type;
            LoadData();
        }

        public PosDisInfo(string store, int type,string posid)
        {
            _storeId = store;
            _disType = type;
            _tempPosId = posid;
            // _tempPosId is stored but never read, since LoadData receives the id directly.
            LoadData(posid);
        }

        private void LoadData()
        {
            tc_posdiscountBL datal = new tc_posdiscountBL();
            switch (_disType)
            {
                case 1:
                    _spData = datal.GetDataSinglePolicy(_storeId);
                    break;
                case 2:
                    _mpData = datal.GetDataMultiPolicy(_storeId);
                    break;
                case 3:
                    _tpData = datal.GetDataTotalPolicy(_storeId);
                    break;
                case 4:
                    _skuData = datal.GetDataSkuPolicy(_storeId);
                    break;
                default:
                    _alltypeData = datal.GetDataByStore(_storeId);
                    break;
            }
        }

        /// <summary>
        /// This overload has no type 4 case, so type 4 loads AllTypeData here, and type 3 ignores
        /// the POS id.
        /// </summary>
        private void LoadData(string posid)
        {
            tc_posdiscountBL datal = new tc_posdiscountBL();
            switch (_disType)
            {
                case 1:
                    _spData = datal.GetDataSinglePolicy(_storeId,posid,"");
                    break;
                case 2:
                    _mpData = datal.GetDataMultiPolicy(_storeId,posid,"");
                    break;
                case 3:
                    _tpData = datal.GetDataTotalPolicy(_storeId);
                    break;
                default:
                    _alltypeData = datal.GetDataByStore(_storeId);
                    break;
            }
        }

        public string StoreId { get { return _storeId; } }
        public int CurType { get { return _disType; } }
        public DataSet AllTypeData { get { return _alltypeData; } }
        public DataSet SpData { get { return _spData; } }
        public DataSet MpData { get { return _mpData; } }
        public DataSet TpData { get { return _tpData; } }
        public DataSet SkuData { get { return _skuData; } }
    }
}
