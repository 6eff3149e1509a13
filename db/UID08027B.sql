-- This screen's own rows: its list query QID08027B and its captions.
INSERT INTO ZZUSQL VALUES ('QID08027B',
  'PSCDTLM.PSC_NO;PSCDTLM.PSC_DT;PSCDTLM.SERIAL_NO;PSCDTLM.WH_CODE;PSCDTLM.ITEM_NO;PSCDTLM.STK_QTY;PSCDTLM.UOM_CODE;PSCDTLM.TAG_QTY;PSCDTLM.DIFF_QTY;PSCDTLM.REFX_NO',
  'PSCDTLM', 'PSCDTLM.PSC_DT');
INSERT INTO ZZCAPTION VALUES
  ('UID08027B', 'lbl_PSC_NO', 'Count No.'), ('UID08027B', 'lbl_PSC_DT', 'Line key'), ('UID08027B', 'lbl_SERIAL_NO', 'Line'),
  ('UID08027B', 'lbl_WH_CODE', 'Warehouse'), ('UID08027B', 'lbl_ITEM_NO', 'Item'), ('UID08027B', 'lbl_ITEM_NAME01', 'Item name'),
  ('UID08027B', 'lbl_ITEM_NAME02', 'Specification'), ('UID08027B', 'lbl_STK_QTY', 'Stock qty'), ('UID08027B', 'lbl_UOM_CODE', 'Unit'),
  ('UID08027B', 'lbl_TAG_QTY', 'Counted qty'), ('UID08027B', 'lbl_DIFF_QTY', 'Difference'), ('UID08027B', 'lbl_REFX_NO', 'Reference'),
  ('UID08027B', 'lbl_ZZLOOKUP_ANY_COLUMN', 'Any column'), ('UID08027B', 'lbl_XUID_CODE', 'Screen'), ('UID08027B', 'lbl_UXDIR_CODE', 'Folder'),
  ('UID08027B', 'lbl_USECURITY_CODE1', 'Security 1'), ('UID08027B', 'lbl_USECURITY_CODE2', 'Security 2'),
  ('UID08027B', 'lbl_USECURITY_CODE3', 'Security 3'), ('UID08027B', 'lbl_USECURITY_CODE4', 'Security 4'),
  ('UID08027B', 'lbl_USECURITY_CODE5', 'Security 5'), ('UID08027B', 'lbl_USECURITY_CODE6', 'Security 6'),
  ('UID08027B', 'lbl_USECURITY_RIGHT', 'Security right'), ('UID08027B', 'lbl_USTAGE_CODE', 'Stage'),
  ('UID08027B', 'lbl_UZADD_DATE', 'Added'), ('UID08027B', 'lbl_UZADD_USER', 'Added by'),
  ('UID08027B', 'lbl_UZCHG_DATE', 'Changed'), ('UID08027B', 'lbl_UZCHG_USER', 'Changed by');
