-- The tables of Models/Model1.ssdl.
CREATE TABLE IF NOT EXISTS "ACCOUNT" (
    "NAME" text PRIMARY KEY,
    "PASSWORD" text
);

CREATE TABLE IF NOT EXISTS "ROOMA" (
    "id" serial PRIMARY KEY,
    "CNIC" integer,
    "CARD" integer,
    "MOBILE" integer,
    "INDATE" integer,
    "OUTDATE" integer,
    "FNAME" text,
    "NO" integer NOT NULL,
    "INMONTH" integer,
    "OUTMONTH" integer
);

CREATE TABLE IF NOT EXISTS "ROOMB" (
    "id" serial PRIMARY KEY,
    "CNIC" integer,
    "CARD" integer,
    "MOBILE" integer,
    "INDATE" integer,
    "OUTDATE" integer,
    "FNAME" text,
    "NO" integer NOT NULL,
    "INMONTH" integer,
    "OUTMONTH" integer
);
