-- Statements whose netto amount is to be calculated: with :contractId only that statement, without
-- it every statement waiting in DAEMON_CALC. One row per statement, named after SyteviaNettoDto.
-- The previous netto is the one of the latest earlier statement of the same investment contract
-- (its initial amount when there is none); movements are the top-ups minus the withdrawals dated
-- after it up to the statement day. The commission rate is the performance fee of the acquirer's
-- active framework agreement.
WITH val AS (
    SELECT cv.ID_3111, cv.ID_3100_CONTRACT, cf.KEY_3108, cv.VALUE_3111
    FROM T3111_COVALUE cv
    JOIN T3108_COFIELD cf ON cf.ID_3108 = cv.ID_3108_COFIELD
    WHERE cv.FLAG_3111 = 'A'
),
con AS (
    SELECT c.ID_3100, c.ID_3100_PARENT, c.ID_0010_PERSON, c.ID_0023_COTYPE, t.KEY_0023 AS TypeKey, s.KEY_0023 AS StateKey,
        TRY_CAST((SELECT TOP 1 v.VALUE_3111 FROM val v WHERE v.ID_3100_CONTRACT = c.ID_3100 AND v.KEY_3108 = 'CF_M_DAY') AS date) AS Day,
        TRY_CAST((SELECT TOP 1 v.VALUE_3111 FROM val v WHERE v.ID_3100_CONTRACT = c.ID_3100 AND v.KEY_3108 = 'CF_M_CASTKA') AS decimal(18, 2)) AS Amount
    FROM T3100_CONTRACT c
    JOIN T0023_BEITYPE t ON t.ID_0023 = c.ID_0023_COTYPE
    JOIN T0023_BEITYPE s ON s.ID_0023 = c.ID_0023_COSTATETYPE
    WHERE c.FLAG_3100 = 'A'
)
SELECT
    parent.ID_0010_PERSON AS InvestorId,
    investor.PRINTNAME_0010 AS InvestorName,
    (SELECT TOP 1 v.VALUE_3111 FROM val v WHERE v.ID_3100_CONTRACT = parent.ID_3100 AND v.KEY_3108 = 'CF_M_CSP') AS PapiroveCisloSmlouvy,
    parent.ID_3100 AS ParentId,
    CAST(ISNULL(fee.Rate, 0) AS tinyint) AS VyseProvize,
    ISNULL(prev.Amount, ISNULL(parent.Amount, 0)) AS PredchoziCistaCastka,
    ISNULL(prev.Day, ISNULL(parent.Day, stav.Day)) AS PredchazejiciDatum,
    ISNULL((SELECT SUM(CASE WHEN m.TypeKey LIKE '%[_]VYBER' THEN -m.Amount ELSE m.Amount END)
            FROM con m
            WHERE m.ID_3100_PARENT = parent.ID_3100
              AND (m.TypeKey LIKE '%[_]NAVYSENI' OR m.TypeKey LIKE '%[_]VYBER')
              AND m.StateKey NOT IN ('KONCEPT', 'VYRAZENO')
              AND m.Day > ISNULL(prev.Day, parent.Day) AND m.Day <= stav.Day), 0) AS Pohyby,
    stav.ID_3100 AS SmlouvaStavId,
    stav.Day AS StavDatum,
    ISNULL(TRY_CAST((SELECT TOP 1 v.VALUE_3111 FROM val v WHERE v.ID_3100_CONTRACT = stav.ID_3100 AND v.KEY_3108 = 'CF_M_BRUTTO') AS decimal(18, 2)), 0) AS AktualniBruttoStav,
    stav.TypeKey AS ContractType,
    stav.ID_0023_COTYPE AS ContractTypeId,
    ISNULL(parent.Amount, 0)
        + ISNULL((SELECT SUM(m.Amount) FROM con m
                  WHERE m.ID_3100_PARENT = parent.ID_3100 AND m.TypeKey LIKE '%[_]NAVYSENI'
                    AND m.StateKey NOT IN ('KONCEPT', 'VYRAZENO') AND m.Day <= stav.Day), 0) AS VyseInvestice,
    ISNULL((SELECT TOP 1 v.ID_3111 FROM val v WHERE v.ID_3100_CONTRACT = stav.ID_3100 AND v.KEY_3108 = 'CF_M_CASTKA'), '00000000-0000-0000-0000-000000000000') AS NettoCastkaValueId,
    ISNULL(stav.Amount, 0) AS NettoCastkaValue,
    ISNULL((SELECT TOP 1 v.ID_3111 FROM val v WHERE v.ID_3100_CONTRACT = stav.ID_3100 AND v.KEY_3108 = 'CF_SYTEVIA_BRUTTO'), '00000000-0000-0000-0000-000000000000') AS BruttoZiskSyteviaValueId
FROM con stav
JOIN con parent ON parent.ID_3100 = stav.ID_3100_PARENT
JOIN T0010_PERSON investor ON investor.ID_0010 = parent.ID_0010_PERSON
OUTER APPLY (
    SELECT TOP 1 p.Amount, p.Day
    FROM con p
    WHERE p.ID_3100_PARENT = parent.ID_3100 AND p.TypeKey = stav.TypeKey AND p.ID_3100 <> stav.ID_3100
      AND p.StateKey NOT IN ('KONCEPT', 'VYRAZENO') AND p.Day < stav.Day
    ORDER BY p.Day DESC
) prev
OUTER APPLY (
    SELECT TOP 1 TRY_CAST(zpf.VALUE_3111 AS decimal(18, 2)) AS Rate
    FROM val oz
    JOIN T3100_CONTRACT extc ON CAST(extc.ID_0001_SUPPLIER AS nvarchar(60)) = oz.VALUE_3111
    JOIN con ext ON ext.ID_3100 = extc.ID_3100 AND ext.TypeKey = 'EXT_SMLOUVA' AND ext.StateKey = 'SMLOUVA_OZ_AKTIVNI'
    JOIN val zpf ON zpf.ID_3100_CONTRACT = ext.ID_3100 AND zpf.KEY_3108 = 'CF_EX_ZPF'
    WHERE oz.ID_3100_CONTRACT = parent.ID_3100 AND oz.KEY_3108 = 'CF_EX_OZ'
) fee
WHERE stav.TypeKey IN ('BASIC_STAV', 'TRADING_STAV', 'GOLD_STAV')
  AND ((:contractId IS NULL AND stav.StateKey = 'DAEMON_CALC') OR stav.ID_3100 = :contractId)
