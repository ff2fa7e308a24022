/*
 * Stores the grid choice as two public flags and converts them to and from one mode string. The
 * string is worked out from the flags on every read, so the flags are the only stored state.
 */
namespace Briveto.Madori.DB {
    public class GridDB : BaseDB {

        public const string GridModeNone = "";
        public const string GridModeKen = "Ken";
        public const string GridModeShaku = "Shaku";

        public bool gridKen;
        public bool gridShaku;

        public string GridMode {
            get {
                // With both flags set the mode reads as Shaku; gridShaku set alone reads as None.
                if (gridKen && gridShaku) {
                    return GridModeShaku;
                } else if (gridKen) {
                    return GridModeKen;
                } else {
                    return GridModeNone;
                }
            }
            set {
                switch (value) {
                    case GridModeKen:
                        gridKen = true;
                        gridShaku = false;
                        break;
                    case GridModeShaku:
                        gridKen = true;
                        gridShaku = true;
                        break;
                    // Any string other than Ken or Shaku clears both flags, so setting an unknown
                    // value reads back as an empty string.
                    default:
                        gridKen = false;
                        gridShaku = false;
                        break;
                }
            }
        }

        public GridDB() {
            DBType = 1;
            this.gridKen = false;
            this.gridShaku = false;
        }

        // 画面にデータを反映させる
        public override void AllDisp() {
            try {
                // Calls Disp on each element in index order.
                for (int i = 0; i < AllElem.Count; i++) {
                    AllElem[i].Disp();
                }
            } catch {
                throw;
            }
        }
    }

}
